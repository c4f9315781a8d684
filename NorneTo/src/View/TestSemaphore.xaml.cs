/*
 * Semaphore test page; its code-behind only loads the XAML and sets the DataContext to the shared
 * ViewModelTestBase.Instance, the same object the other test pages bind.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using LiveCharts;
using LiveCharts.Wpf;
using WcfServiceLibraryBackLED;


using Microsoft.AspNet.SignalR.Client;
using System.Web;

using NorneTo.ViewModel;

namespace NorneTo.View
{
    /// <summary>
    /// Lógica de interacción para TestSemaphore.xaml
    /// </summary>
    public partial class TestSemaphore : Page
    {
        

        public TestSemaphore()
        {
            InitializeComponent();
            this.DataContext = ViewModelTestBase.Instance;
        }
        
    }
}
