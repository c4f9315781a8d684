/*
 * A LiveCharts legend control that binds its markup to itself, so assigning Series raises a change
 * notification and the bound view refreshes with the new list of series view models.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace NorneTo.CustomControls
{
    /// <summary>
    /// Lógica de interacción para CustomLegend.xaml
    /// </summary>
    public partial class CustomLegend : UserControl,LiveCharts.Wpf.IChartLegend, INotifyPropertyChanged
    {

        private List<LiveCharts.Wpf.SeriesViewModel> _series;
        public List<LiveCharts.Wpf.SeriesViewModel> Series
        {
            get { return _series; }
            set
            {
                _series = value;                
                OnPropertyChanged("Series");
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        public CustomLegend()
        {            
            InitializeComponent();
            // Makes bindings in the markup resolve against this control's own properties, such as
            // Series.
            DataContext = this;
        }
        protected virtual void OnPropertyChanged(string propertyName = null)
        {
            // Copying the delegate to a local keeps the null check and the call on the same
            // subscriber list.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

 
    }
}
