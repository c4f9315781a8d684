using System.Windows;
using System.Windows.Controls;

namespace NorneTo.CustomControls
{
    /// <summary>
    /// Lógica de interacción para BusySpinner.xaml
    /// </summary>
    public partial class BusySpinner : UserControl
    {        
        /// <summary>
        /// Constructs the spinner; its visuals are declared entirely in the XAML.
        /// </summary>
        public BusySpinner()
        {
            InitializeComponent();            
        }
    }
}
