// Stand-in for the LiveCharts chart library (a renderer), holding only the members that NorneTo
// uses. It keeps and hands back what the client gives it and draws nothing.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace LiveCharts
{
    /// <summary>
    /// The values of one series.
    /// </summary>
    public class ChartValues<T> : ObservableCollection<T>
    {
    }

    /// <summary>
    /// The series of a chart.
    /// </summary>
    public class SeriesCollection : ObservableCollection<Wpf.PieSeries>
    {
    }

    /// <summary>
    /// A point of a series: its value, its share of the whole, and the chart and series it is in.
    /// </summary>
    public class ChartPoint
    {
        public double Y { get; set; }
        public double Participation { get; set; }
        public object ChartView { get; set; }
        public object SeriesView { get; set; }
    }
}

namespace LiveCharts.Helpers
{
    /// <summary>
    /// Holds no members that the client calls; the client imports its namespace.
    /// </summary>
    public static class Extentions
    {
    }
}

namespace LiveCharts.Wpf
{
    public delegate void DataClickHandler(object sender, ChartPoint chartPoint);

    public class PieSeries
    {
        public string Title { get; set; }
        public IEnumerable<int> Values { get; set; }
        public double PushOut { get; set; }
    }

    /// <summary>
    /// What a legend is told of each series.
    /// </summary>
    public class SeriesViewModel
    {
        public string Title { get; set; }
    }

    public interface IChartLegend
    {
        List<SeriesViewModel> Series { get; set; }
    }

    /// <summary>
    /// Holds its series and tells its legend their titles.
    /// </summary>
    public class PieChart : Control
    {
        public static readonly DependencyProperty SeriesProperty = DependencyProperty.Register(
            "Series", typeof(SeriesCollection), typeof(PieChart), new PropertyMetadata(null, (d, e) => ((PieChart)d).AvisarLeyenda()));

        public static readonly DependencyProperty ChartLegendProperty = DependencyProperty.Register(
            "ChartLegend", typeof(IChartLegend), typeof(PieChart), new PropertyMetadata(null, (d, e) => ((PieChart)d).AvisarLeyenda()));

        public SeriesCollection Series
        {
            get { return (SeriesCollection)GetValue(SeriesProperty); }
            set { SetValue(SeriesProperty, value); }
        }

        public IChartLegend ChartLegend
        {
            get { return (IChartLegend)GetValue(ChartLegendProperty); }
            set { SetValue(ChartLegendProperty, value); }
        }

        public event DataClickHandler DataClick;

        void AvisarLeyenda()
        {
            if (ChartLegend != null)
                ChartLegend.Series = (Series ?? new SeriesCollection()).Select(s => new SeriesViewModel { Title = s.Title }).ToList();
        }
    }
}
