/*
 * Code-behind for the events statistics page: it loads the XAML and binds the page to a new
 * ViewModelStatsEvents each time it is built.
 */
using System.Windows;
using System.Windows.Controls;
using NorneTo.ViewModel;

namespace NorneTo.View
{
    /// <summary>
    /// Lógica de interacción para StatsEvents.xaml
    /// </summary>
    public partial class StatsEvents : Page
    {
        public StatsEvents()
        {
            InitializeComponent();
            this.DataContext = new ViewModelStatsEvents();
        }
    }
}
