/*
 * Pie chart control whose bindings read the shared ViewModelStatsStudent instance. It supplies a
 * slice label formatter and, on a click, pulls out only the clicked slice.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using NorneTo.ViewModel;
using LiveCharts;
using LiveCharts.Wpf;
namespace NorneTo.CustomControls
{
    /// <summary>
    /// Lógica de interacción para PieChart.xaml
    /// </summary>
    public partial class PieChart : UserControl{

        private  Func<ChartPoint, string> _pointLabel;

        public Func<ChartPoint, string> PointLabel
        {
            get { return _pointLabel; }
            set { _pointLabel = value; }
        }
        

        public PieChart()
        {            
            InitializeComponent();
            
            DataContext = NorneTo.ViewModel.ViewModelStatsStudent.Instance;
            // The label shows the value, then its share as a percentage formatted for the current
            // culture; for example, Y = 30 with Participation 0.25 shows 30 and 25 percent.
            PointLabel = chartPoint =>
                string.Format("{0} ({1:P})", chartPoint.Y, chartPoint.Participation);
        }
        private void Chart_OnDataClick(object sender, ChartPoint chartpoint)
        {
            var chart = (LiveCharts.Wpf.PieChart)chartpoint.ChartView;

            //clear selected slice.
            foreach (PieSeries series in chart.Series)
                series.PushOut = 0;

            // Every series was reset to 0 just above, so only the clicked slice stays pushed out,
            // by 8.
            var selectedSeries = (PieSeries)chartpoint.SeriesView;
            selectedSeries.PushOut = 8;
        }
    }
}
