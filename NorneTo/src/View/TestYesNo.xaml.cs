using System.Windows.Controls;
using NorneTo.ViewModel;

namespace NorneTo.View
{
    /// <summary>
    /// Lógica de interacción para TestYesNo.xaml
    /// </summary>
    public partial class TestYesNo : Page
    {
        public TestYesNo()
        {
            InitializeComponent();
            this.DataContext = ViewModelTestBase.Instance;
        }
    }
}
