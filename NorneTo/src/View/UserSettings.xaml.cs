/*
 * Settings page that shows and toggles persisted user choices. The constructor reads the detector
 * flags, style, language and rotation from application settings into button Tags and, for
 * detectors that are on, into MainWindow.servicio. Each detector toggle runs on a worker thread
 * under one shared lock and updates the service, the BBDD record, the button Tag (through the
 * dispatcher) and the saved settings, in that order. The style toggle swaps merged resource
 * dictionaries. The rotation button cycles through four positions and reloads an image on the
 * service.
 */
using NorneTo.Helpers;
using NorneTo.Properties;
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace NorneTo.View
{
    /// <summary>
    /// Interaction logic for UserSettings.xaml
    /// </summary>
    public partial class UserSettings : Page
    {
        /// <summary>
        /// In-memory copies of the persisted detector flags. They are set once in the constructor,
        /// then read and flipped only by click threads holding cambioDetector.
        /// </summary>
        private bool detectarApp = false;
        private bool detectarWeb = false;
        // One click's thread at a time reads and flips a flag, so a quick second click sees the
        // state that the first one left.
        private readonly object cambioDetector = new object();
        public UserSettings()
        {
            InitializeComponent();
            // Runs before any click handler can fire, so the flags hold the saved values by the
            // time a toggle reads them.
            LoadSettings();
        }

        /*
         * Carga los parámetros introducidos por el usuario cuando inicia la app
         */
        private void LoadSettings()
        {
            detectarApp = NorneTo.Properties.Settings.Default.DetectarApp;
            detectarWeb = NorneTo.Properties.Settings.Default.DetectarWeb;

            // si no tocara las interfaces daría error al intentar cargar los estilos en el cambio de idioma 
            this.Dispatcher.Invoke(() =>
            {
                // Only the on state is applied here. A false flag leaves the button Tag as
                // declared and makes no service call.
                if (detectarApp)
                {
                    bt_DetectarApp.Tag = "On";
                    MainWindow.servicio.ModoDetectarApp(detectarApp);
                }
                if (detectarWeb)
                {
                    bt_DetectarWeb.Tag = "On";
                    MainWindow.servicio.ModoBrowser(detectarWeb);

                }
                // Only the classic style sets a Tag here; for the dark style the button keeps its
                // declared Tag.
                if (NorneTo.Properties.Settings.Default.Style.Equals("DictionaryClassic")) bt_changeStyle.Tag = "claro";
                // Contains rather than Equals, so any saved language string that includes "es-ES"
                // marks the Spanish option.
                if (NorneTo.Properties.Settings.Default.Language.Contains("es-ES")) bt_changeLanguage.Tag = "espanol";
            });

            load_bt_girar();

        }
        /*
         * Vuelve a la página anterior
         */
        private void bt_atras_Click(object sender, RoutedEventArgs e)
        {
            // Guarded so that opening this page with an empty journal does nothing instead of
            // failing.
            if (this.NavigationService.CanGoBack) this.NavigationService.GoBack();
        }


        /*
         * Navega a la página de estadisticas de los alumnos mostrando las respuestas recibidas de los alumnos
         */
        private void bt_studentStats_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new StatsStudents());
        }

        /*
         * Navega a la página de estadisticas de los alumnos mostrando los eventos del sistema ZenleVo
         */
        private void bt_eventStats_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new StatsEvents());
        }

        /*
         * Cambia el estilo de ZenleVo
         */
        private void bt_changeStyle_Click(object sender, RoutedEventArgs e)
        {
            ChangeLayout();
        }

        /*
         * Segun el estilo carga un DicctionaryClassic o un DicctionaryDark
         */
        private void ChangeLayout()
        {
            // estilo activo
            string stilo_previo = NorneTo.Properties.Settings.Default.Style;

            // The two styles alternate. For example, a saved "DictionaryClassic" gives
            // "DictionaryDark" with Tag "oscuro"; any other saved value gives "DictionaryClassic"
            // with Tag "claro".
            string _style;
            // se pone el estilo a usar
            if (stilo_previo.Equals("DictionaryClassic"))
            {
                _style = "DictionaryDark";
                bt_changeStyle.Tag = "oscuro";
            }
            else
            {
                _style = "DictionaryClassic";
                bt_changeStyle.Tag = "claro";
            }


            // se compara el estilo y se descarga 
            ResourceDictionary resourceFinal = new ResourceDictionary();
            // This dictionary is built only to compare its Source with the merged dictionaries; it
            // is never added.
            resourceFinal.Source = new Uri("Styles/" + stilo_previo + ".xaml", UriKind.Relative);

            // The scan runs from the last merged dictionary to the first. It removes only the last
            // one whose Source matches, then stops. If none matches, nothing is removed, but the
            // new style is still added.
            int i = Application.Current.Resources.MergedDictionaries.Count;
            ResourceDictionary rd;
            for (; i > 0; i--)
            {
                rd = Application.Current.Resources.MergedDictionaries[i - 1];
                if (rd.Source == resourceFinal.Source)
                {
                    Application.Current.Resources.MergedDictionaries[i - 1].Clear();

                    Application.Current.Resources.MergedDictionaries.RemoveAt(i - 1);

                    // After the removal, a blocking full collection is forced and the code waits
                    // for finalizers before the new dictionary loads.
                    GC.Collect(2, GCCollectionMode.Forced, true);
                    GC.WaitForPendingFinalizers();
                    break;
                }
            }

            // se carga el estilo 
            ResourceDictionary r = new ResourceDictionary();
            r.Source = new Uri("Styles/" + _style + ".xaml", UriKind.Relative);
          
            // It is added last, so its keys take precedence over those of earlier merged
            // dictionaries during resource lookup.
            Application.Current.Resources.MergedDictionaries.Add(r);

            // guarda los cambios en las preferencias del usuario
            NorneTo.Properties.Settings.Default.Style = _style;
            // The saved Style is what LoadSettings and the next ChangeLayout read as the active
            // style.
            NorneTo.Properties.Settings.Default.Save();
        }

        /*
         * Abre la pantalla para que el usuario seleccione el idioma de la app
         */
        private void bt_changeLanguage_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new LanguageSelector());
        }

        private void bt_DetectarApp_Click(object sender, RoutedEventArgs e)
        {
            // Service and database calls run on a worker thread. Tag changes go back through
            // Dispatcher.Invoke, which blocks this thread until the UI thread runs them.
            Thread thread = new Thread(delegate ()
            {
                // Concurrent clicks are serialized, so each one reads the flag value left by the
                // previous one.
                lock (cambioDetector)
                {
                    if (detectarApp)
                    {                    
                        // Order within each branch: switch the service first, then the field, then
                        // the database record, then the Tag.
                        MainWindow.servicio.ModoDetectarApp(false);
                        detectarApp = false;
                        BBDD.Instance.RegisterAppDetectorState(false);
                        this.Dispatcher.Invoke(() =>
                        {
                            bt_DetectarApp.Tag = "Off";
                          
                        });
                    }
                    else
                    {
                        MainWindow.servicio.ModoDetectarApp(true);
                        detectarApp = true;
                        BBDD.Instance.RegisterAppDetectorState(true);
                        this.Dispatcher.Invoke(() =>
                        {
                            bt_DetectarApp.Tag = "On";
                        });
                    }
                
                    // Persisting after the branch means the saved setting always equals the field
                    // the branch just set.
                    NorneTo.Properties.Settings.Default.DetectarApp = detectarApp;
                    NorneTo.Properties.Settings.Default.Save();
                }
            });
            thread.Start();
            
        }

        private void bt_DetectarWeb_Click(object sender, RoutedEventArgs e)
        {
            // Same sequence as the app detector, but for browser mode. It shares the
            // cambioDetector lock, so app and web toggles also wait for each other.
            Thread thread = new Thread(delegate () 
            {
                lock (cambioDetector)
                {
                    if (detectarWeb)
                    {                   
                        MainWindow.servicio.ModoBrowser(false);
                        detectarWeb = false;
                        BBDD.Instance.RegisterWebDetectorState(false);
                        this.Dispatcher.Invoke(() =>
                        {
                            bt_DetectarWeb.Tag = "Off";
                        });
                    }
                    else
                    {
                        MainWindow.servicio.ModoBrowser(true);
                        detectarWeb = true;
                        BBDD.Instance.RegisterWebDetectorState(true);
                        this.Dispatcher.Invoke(() =>
                        {
                            bt_DetectarWeb.Tag = "On";
                        });
                    }
                
                    NorneTo.Properties.Settings.Default.DetectarWeb = detectarWeb;
                    NorneTo.Properties.Settings.Default.Save();
                }
            });
            thread.Start();
            
        }

        private void bt_tutorial_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Tutorial());
        }

        /// <summary>
        /// Maps posicionGirada 0–3 to a degree label and a matching Tag; any other value leaves the
        /// button as declared.
        /// </summary>
        private void load_bt_girar()
        {
            switch (NorneTo.Properties.Settings.Default.posicionGirada)
            {
                case 0:
                    bt_girar.Content = "0º";
                    bt_girar.Tag = "0";
                    break;
                case 1:
                    bt_girar.Content = "90º";
                    bt_girar.Tag = "1";
                    break;
                case 2:
                    bt_girar.Content = "180º";
                    bt_girar.Tag = "2";
                    break;
                case 3:
                    bt_girar.Content = "270º";
                    bt_girar.Tag = "3";
                    break;
            }
        }

        /// <summary>
        /// Advances the position 0→1→2→3→0. For example, a saved 3 becomes 0 with label "0º". A
        /// value outside 0–3 stays unchanged, but the service call and save below still run.
        /// </summary>
        private void bt_girar_Click(object sender, EventArgs e)
        {
            switch (NorneTo.Properties.Settings.Default.posicionGirada)
            {
                case 0:
                    NorneTo.Properties.Settings.Default.posicionGirada = 1;
                    bt_girar.Content = "90º";
                    bt_girar.Tag = "1";
                    break;
                case 1:
                    NorneTo.Properties.Settings.Default.posicionGirada = 2;
                    bt_girar.Content = "180º";
                    bt_girar.Tag = "2";
                    break;
                case 2:
                    NorneTo.Properties.Settings.Default.posicionGirada = 3;
                    bt_girar.Content = "270º";
                    bt_girar.Tag = "3";
                    break;
                case 3:
                    NorneTo.Properties.Settings.Default.posicionGirada = 0;
                    bt_girar.Content = "0º";
                    bt_girar.Tag = "0";
                    break;
            }
            // The call always passes 1, whatever the new position is; afterwards the image is
            // reloaded from images\hey.bmp under the executable's directory.
            new System.Threading.Thread(delegate ()
            {
                MainWindow.servicio.ChangePositionHey(1);

                string path = MainWindow.ApplicationExePath + @"\images\hey.bmp";
                MainWindow.servicio.CargarImagen(path);
            }).Start();
            // Runs on the UI thread without waiting for the worker above, so the setting can be
            // saved before the device finishes updating.
            NorneTo.Properties.Settings.Default.Save();
        }
    }
}
