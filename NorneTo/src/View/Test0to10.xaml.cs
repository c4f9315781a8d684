/*
 * Page for the 0 to 10 test; its code-behind only loads the XAML and binds it to the shared
 * ViewModelTestBase.Instance, so its bindings read that singleton's state.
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
    /// Lógica de interacción para Test0to10.xaml
    /// </summary>
    public partial class Test0to10 : Page
    {

        public Test0to10()
        {
            InitializeComponent();
            this.DataContext = ViewModelTestBase.Instance;
        }
    }
}
