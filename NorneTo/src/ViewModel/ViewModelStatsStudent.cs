/*
 * Shows grouped student responses both as a grid view and as a pie chart, querying synchronously
 * on the calling thread. Two fields hold the filter: tiempo is the time window and tipo is the
 * question type. Each Click call updates at most one of them and then reloads using both, so
 * choosing a type keeps the last window and the reverse. LoadStatsFromInterval must run before
 * LoadSeries, because the chart is built from _statsRespuestas, which the load fills. A lazily
 * created static Instance exists next to the public constructor, so separate instances are still
 * possible.
 */
using NorneTo.Helpers;
using LiveCharts;
using LiveCharts.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows.Data;
using static NorneTo.Helpers.StatsHelper;


namespace NorneTo.ViewModel
{
    class ViewModelStatsStudent : ViewModelBase
    {
        /// <summary>
        /// Holds the latest list returned by the helper; the grid view and the chart both read it.
        /// </summary>
        private List<StudentResponseResume> _statsRespuestas;
        /// <summary>
        /// An empty tiempo is not matched by any case, so it takes the default-date branch, the
        /// same as "sinFecha".
        /// </summary>
        private string tiempo = "";
        private string tipo = "todas";
        private SeriesCollection _series;
        public SeriesCollection PieSeriesT
        {
            get
            {
                return _series;
            }

            set
            {
                if (_series != value)
                {
                    _series = value;
                    RaisePropertyChanged("Series");
                }
            }
        }



        /// <summary>
        /// Each item becomes one slice holding a single value, timesClick. Example: a response of 3
        /// clicked 5 times with no image file on disk gives a slice titled "3" with value 5.
        /// </summary>
        public void LoadSeries(List<StudentResponseResume> lista)
        {
            // A new collection replaces the old one rather than being cleared, so no slices from
            // earlier filters remain.
            PieSeriesT = new SeriesCollection();
            foreach (var item in lista)
            {
                var pieS = new PieSeries();
                pieS.Values = new ChartValues<int> { item.timesClick };
                // File.Exists returns false for a null or empty path, so such items fall back to
                // the response text.
                if (File.Exists(item.image))
                    pieS.Title = item.image;
                else
                    pieS.Title = item.response.ToString();
                PieSeriesT.Add(pieS);
            }
            // The setter announces the name "Series", so this raises "PieSeriesT" itself for
            // bindings to that property.
            RaisePropertyChanged("PieSeriesT");
        }

        private static object syncRoot = new Object();

        private static ViewModelStatsStudent instance;


        public static ViewModelStatsStudent Instance
        {
            get
            {
                // The outer check skips the lock once the instance exists. The inner check inside
                // the lock stops two threads that both saw null from each creating one.
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                            instance = new ViewModelStatsStudent();
                    }
                }
                return instance;
            }
        }


        private ICollectionView _respuestasAlumnos;
        public ICollectionView RespuestasAlumnos
        {
            get
            {
                return _respuestasAlumnos;
            }

            set
            {
                if (_respuestasAlumnos != value)
                {
                    _respuestasAlumnos = value;
                    RaisePropertyChanged("RespuestasAlumnos");
                }
            }
        }
        RelayCommand _clickCommand;
        public RelayCommand ClickCommand { get => _clickCommand; set => _clickCommand = value; }
        public ViewModelStatsStudent()
        {
            // The first load uses the defaults: no date bound and type "todas".
            UpdateChart();
            ClickCommand = new RelayCommand(Click);


        }


        public void UpdateChart()
        {
            LoadStatsFromInterval();
            LoadSeries(_statsRespuestas);
        }




        /* PARAMETER CORRESPONDE A 
        * "mes"
        * "dia
        * "hora"
        */
        private void Click(object parameter)
        {
            // A null parameter returns early, leaving both filters as they were and skipping the
            // reload.
            if (parameter == null)
                return;

            string condition = parameter.ToString();

            switch (condition)
            {
                case "mes":
                    tiempo = condition;
                    break;
                case "dia":
                    tiempo = condition;
                    break;
                case "hora":
                    tiempo = condition;
                    break;
                case "sinFecha":
                    tiempo = condition;
                    break;
                case "todas":
                    tipo = condition;
                    break;
                case "semaforo":
                    tipo = condition;
                    break;
                case "abcd":
                    tipo = condition;
                    break;
                case "si_no":
                    tipo = condition;
                    break;
                case "textoLibre":
                    tipo = condition;
                    break;
                case "numValoration":
                    tipo = condition;
                    break;
                case "emojiValoration":
                    tipo = condition;
                    break;
                // An unknown string changes neither filter but still triggers the reload below.
                default:
                    break;
            }
                // Example: clicking "dia" and then "semaforo" leaves tiempo "dia" and tipo
                // "semaforo", so this case loads from now minus one day with type "semaforo".
                switch (tiempo)
                {
                    case "mes":
                        LoadStatsFromInterval(DateTime.Now.AddMonths(-1), tipo);

                        break;
                    case "dia":
                        LoadStatsFromInterval(DateTime.Now.AddDays(-1), tipo);

                        break;
                    case "hora":
                        LoadStatsFromInterval(DateTime.Now.AddHours(-1), tipo);

                        break;
                    default:
                        LoadStatsFromInterval(new DateTime(), tipo);

                        break;
                }

            // The chart is rebuilt from the list that the reload above just stored.
            LoadSeries(_statsRespuestas);
        }
        public void LoadStatsFromInterval(DateTime fechaInicio = new DateTime(), string tipo = "todas")
        {
            _statsRespuestas = StatsHelper.loadDataGridWithGroupStudentResponse(fechaInicio, tipo);

            // The view wraps the same list object that LoadSeries later reads, so the grid and the
            // chart show the same data.
            RespuestasAlumnos = CollectionViewSource.GetDefaultView(_statsRespuestas);
        }
    }
}
