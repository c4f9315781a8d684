using NorneTo.ViewModel;

using System.Windows.Controls;
using System.Windows.Media.Animation;

using WcfServiceLibraryBackLED;

namespace NorneTo.View
{
    /// <summary>
    /// Lógica de interacción para Tutorial.xaml
    /// </summary>
    public partial class Tutorial : Page
    {
        public Tutorial()
        {
            // Unlike the test pages, no DataContext is set here.
            InitializeComponent();
        }

        private void bt_atras_Click(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        private void bt_siguiente_Click(object sender, System.Windows.RoutedEventArgs e)
        {

        }
    }
}
