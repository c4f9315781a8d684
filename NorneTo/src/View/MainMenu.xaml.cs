/*
 * Main menu page whose five buttons each reset the pending response and open the shared TestMode
 * page on one test type. The reset runs on a separate thread and nothing waits for it, so it may
 * still be running when the tab is selected.
 */
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using static WcfServiceLibraryBackLED.ServiceHey;

namespace NorneTo.View
{
    /// <summary>
    /// Interaction logic for MainMenu.xaml
    /// </summary>
    public partial class MainMenu : Page
    {
        public MainMenu()
        {
            InitializeComponent();
        }

        /// <summary>
        /// If TeclaPulsada holds any value other than Response.Ready, it is set back to 0 and the
        /// service is asked to stop the animation and empty the BackLED. A Ready value is left
        /// alone. The thread keeps these service calls off the UI thread.
        /// </summary>
        private void ClearOptions()
        {
            Thread thr = new Thread(() =>
            {
                if (ViewModel.ViewModelTestBase.Instance.TeclaPulsada != Response.Ready)
                {
                    ViewModel.ViewModelTestBase.Instance.TeclaPulsada = 0;
                    MainWindow.servicio.PararAnimacion();
                    MainWindow.servicio.VaciarBackLED();
                }
            });
            thr.Start();
        }

        private void bt_semaphore_Click(object sender, RoutedEventArgs e)
        {
            ClearOptions();
            // Navigate only starts the navigation, so the tab is set right away on the singleton
            // instance.
            NavigationService.Navigate(TestMode.Instance);
            TestMode.Instance.setSelectedTab(TestMode.TestsTypes.Semaforo);
        }

        private void bt_test_Click(object sender, RoutedEventArgs e)
        {
            ClearOptions();
            NavigationService.Navigate(TestMode.Instance);
            TestMode.Instance.setSelectedTab(TestMode.TestsTypes.ABCD);
        }

        private void bt_si_no_Click(object sender, RoutedEventArgs e)
        {
            ClearOptions();
            NavigationService.Navigate(TestMode.Instance);
            TestMode.Instance.setSelectedTab(TestMode.TestsTypes.YesNo);
        }

        private void bt_0_10_Click(object sender, RoutedEventArgs e)
        {
            ClearOptions();
            NavigationService.Navigate(TestMode.Instance);
            TestMode.Instance.setSelectedTab(TestMode.TestsTypes._0_10);
        }

        private void bt_freeTest_Click(object sender, RoutedEventArgs e)
        {
            ClearOptions();
            NavigationService.Navigate(TestMode.Instance);
            TestMode.Instance.setSelectedTab(TestMode.TestsTypes.FreeAnswer);
        }
    }
}
