using NorneTo.Helpers;
using NorneTo.Model;
using NorneTo.View;
using NorneTo.ViewModel;
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using WcfServiceLibraryBackLED;

namespace NorneTo
{
    /// <summary>
    /// The app's window: the pages open in its frame, and its side shows the way to each part,
    /// the exam mode, the hand, toilet and slower buttons and the preview of the LED panel.
    /// </summary>
    public partial class MainWindow : Window
    {
        public static ServiceHey servicio;
        public static string ApplicationExePath;
        public static Window MainWindowObject;

        public MainWindow()
        {
            ApplicationExePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            Directory.CreateDirectory(Path.Combine(ApplicationExePath, "configuration"));
            MainWindowObject = this;
            LoadDictionaries();
            var bbdd = BBDD.Instance;
            servicio = new ServiceHey();
            // The panel turned as the settings page left it, and the detectors it switched on.
            servicio.ChangePositionHey(Properties.Settings.Default.posicionGirada);
            if (Properties.Settings.Default.DetectarApp) servicio.ModoDetectarApp(true);
            if (Properties.Settings.Default.DetectarWeb) servicio.ModoBrowser(true);

            InitializeComponent();
            FlowDirection = Properties.Settings.Default.RTL ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            // Frames come from the panel's threads; the preview draws them on the UI thread.
            servicio.CallAlert += (s, e) => Dispatcher.BeginInvoke(new Action(() =>
            {
                if (preview.IsLoaded) preview.loadImage(e.frame);
            }));
            SignalRManager.Instance.CallAlert += SignalR_CallAlert;
            DataContext = ViewModelTestBase.Instance;
            frame.Navigate(new MainMenu());
        }

        /// <summary>
        /// The language and style that the settings name, with the relative addresses that the
        /// language and settings pages look for when they swap them. A language with no file of
        /// its own is shown in English. On the first start, the computer's language is saved.
        /// </summary>
        private void LoadDictionaries()
        {
            string language = Properties.Settings.Default.Language;
            if (language == "")
            {
                language = LanguageHelper.GetLanguageByCultureInfo();
                Properties.Settings.Default.Language = language;
                // Arabic reads right to left, as the language page sets it.
                if (language == ".ar") Properties.Settings.Default.RTL = true;
                Properties.Settings.Default.Save();
            }
            ResourceDictionary strings = new ResourceDictionary();
            try
            {
                strings.Source = new Uri("Language/ResourceString" + (language == ".en-US" ? "" : language) + ".xaml", UriKind.Relative);
            }
            catch (Exception)
            {
                strings.Source = new Uri("Language/ResourceString.xaml", UriKind.Relative);
            }
            Application.Current.Resources.MergedDictionaries.Add(strings);
            Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary()
            {
                Source = new Uri("Styles/" + Properties.Settings.Default.Style + ".xaml", UriKind.Relative)
            });
        }

        /// <summary>
        /// A question or a web page of the teacher opens the test page where it is answered.
        /// </summary>
        private void SignalR_CallAlert(object sender, SignalR_EventArgs e)
        {
            if (e.tipoEvento == SignalR_EventArgs.TypeEvent.url)
            {
                frame.Navigate(TestMode.Instance);
                TestMode.Instance.testUrl(e.Url, TestMode.TestsTypes.url);
            }
            else if (e.tipoEvento == SignalR_EventArgs.TypeEvent.question)
            {
                frame.Navigate(TestMode.Instance);
                switch (e.Question.type)
                {
                    case Question.Request.semaphore: TestMode.Instance.setSelectedTab(TestMode.TestsTypes.Semaforo); break;
                    case Question.Request.abcd: TestMode.Instance.setSelectedTab(TestMode.TestsTypes.ABCD); break;
                    case Question.Request.yes_no: TestMode.Instance.setSelectedTab(TestMode.TestsTypes.YesNo); break;
                    case Question.Request.freeText: TestMode.Instance.setSelectedTab(TestMode.TestsTypes.FreeAnswer); break;
                    default: TestMode.Instance.setSelectedTab(TestMode.TestsTypes._0_10); break;
                }
            }
        }

        private void bt_menu_Click(object sender, RoutedEventArgs e)
        {
            frame.Navigate(new MainMenu());
        }

        private void bt_clase_Click(object sender, RoutedEventArgs e)
        {
            frame.Navigate(new JoinRoom());
        }

        private void bt_ajustes_Click(object sender, RoutedEventArgs e)
        {
            frame.Navigate(new Login());
        }

        private void bt_registro_Click(object sender, RoutedEventArgs e)
        {
            frame.Navigate(new RegisterPage());
        }
    }
}
