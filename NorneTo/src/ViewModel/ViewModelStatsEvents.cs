/*
 * Shows application-use statistics grouped by app as a bindable grid view, running each query on a
 * worker thread and swapping the view on the UI thread. The constructor starts a load with the
 * default start date. ClickCommand turns "mes", "dia" or "hora" into a start time one month, day
 * or hour back and reloads. Any other non-null parameter reloads with the default date. The cargas
 * counter is bumped on the calling thread and read back inside each dispatcher callback, which
 * ties every load to its place in the sequence.
 */
using NorneTo.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using static NorneTo.Helpers.StatsHelper;

namespace NorneTo.ViewModel
{
    class ViewModelStatsEvents : ViewModelBase
    {
        private ICollectionView _eventosAplicacion;
        public ICollectionView EventosAplicacion
        {
            get
            {
                return _eventosAplicacion;
            }

            set
            {
                if (_eventosAplicacion != value)
                {
                    _eventosAplicacion = value;
                    // Notification fires only when a different view object arrives, so reassigning
                    // the same view leaves bindings untouched.
                    RaisePropertyChanged("EventosAplicacion");
                }
            }
        }
        RelayCommand _clickCommand;
        // Counts the loads, so that only the last one started replaces the view.
        int cargas;
        public RelayCommand ClickCommand { get => _clickCommand; set => _clickCommand = value; }
        public ViewModelStatsEvents()
        {
            LoadStatsFromInterval();
            ClickCommand = new RelayCommand(Click);


        }

        /* PARAMETER CORRESPONDE A 
         * 
         * "mes"
         * "dia
         * "hora"
         */
        private void Click(object parameter)
        {
            // A null parameter returns early, so nothing is reloaded.
            if (parameter == null)
                return;

            string condition = parameter.ToString();

            switch (condition)
            {
                case "mes":
                    LoadStatsFromInterval(DateTime.Now.AddMonths(-1));
                    break;
                case "dia":
                    LoadStatsFromInterval(DateTime.Now.AddDays(-1));
                    break;
                case "hora":
                    LoadStatsFromInterval(DateTime.Now.AddHours(-1));
                    break;
                default:
                    // Unknown strings fall back to the same default-date load the constructor
                    // uses.
                    LoadStatsFromInterval();
                    break;
            }





        }
        /// <summary>
        /// The default argument new DateTime() is DateTime.MinValue, which is midnight on 1 January
        /// of year 1.
        /// </summary>
        public void LoadStatsFromInterval(DateTime fechaInicio = new DateTime())
        {
            // The query runs on a worker thread, and the view is replaced on the UI thread once the
            // list is ready.
            int carga = ++cargas;
            // With two quick clicks, the loads get carga 1 and 2; if load 1 finishes last, 1 != 2
            // and its list is dropped.
            Task.Run(() =>
            {
                List<StatsAppUse> list = StatsHelper.loadDataGridWithGroupStatsByAppUse(fechaInicio);


                var observable = new ObservableCollection<StatsAppUse>(list);

                // Invoke blocks the worker until the UI thread has run the callback, so the
                // comparison with cargas happens on the same thread that increments it.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (carga == cargas) EventosAplicacion = CollectionViewSource.GetDefaultView(observable);
                });

            });
        }
    }
}
