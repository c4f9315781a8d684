/*
 * Code-behind for the ABCD test page: it binds the page to the shared ViewModelTestBase singleton,
 * so its state persists between pages.
 */
using System.Windows;
using System.Windows.Controls;
using NorneTo.ViewModel;
using WcfServiceLibraryBackLED;

namespace NorneTo.View
{
    /// <summary>
    /// Interaction logic for TestAbcd.xaml
    /// </summary>
    public partial class TestAbcd : Page
    {
        public TestAbcd()
        {
            InitializeComponent();
            DataContext = ViewModelTestBase.Instance;
        }
    }
}
