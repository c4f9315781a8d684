/*
 * Code-behind for the student statistics page: it refreshes the shared ViewModelStatsStudent
 * chart, then binds the page to that same singleton instance.
 */
using NorneTo.Model;
using NorneTo.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace NorneTo.View
{
    /// <summary>
    /// Interaction logic for StatsStudents.xaml
    /// </summary>
    public partial class StatsStudents : Page
    {
        public StatsStudents()
        {
            InitializeComponent();
            // The chart is refreshed before binding, so the page shows current data as soon as it
            // appears.
            ViewModelStatsStudent.Instance.UpdateChart();
            this.DataContext = ViewModelStatsStudent.Instance;
        }
    }
}
