using System.Threading;
using System.Windows;
using static WcfServiceLibraryBackLED.ServiceHey;

namespace NorneTo.View
{
    /// <summary>
    /// Interaction logic for ExamModeDialogModal.xaml
    /// </summary>
    public partial class ExamModeDialogModal : Window
    {
        private Response _TeclaPulsada;

        public ExamModeDialogModal()
        {
            InitializeComponent();
        }
        public ExamModeDialogModal(object owner,Response teclaPulsada)
        {
            InitializeComponent();
            this.Owner = (Window)owner;
            _TeclaPulsada = teclaPulsada;
            // The finished-exam image goes to the display as soon as the dialog is built, before
            // OK is pressed.
            MainWindow.servicio.CargarImagen(MainWindow.ApplicationExePath + "\\images\\escuela\\examen_terminado.bmp");
        }

       
        private void bt_ok_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.ViewModelTestBase.Instance.PaintOption(_TeclaPulsada);
            bt_ok.Visibility = Visibility.Collapsed;
            lb_timer.Visibility = Visibility.Visible;
            // Counts down on a worker thread so the UI keeps redrawing; Invoke is synchronous, so
            // each label gets the current i. It shows 5 to 1 a second apart, then closes about 5 s
            // after OK, unless the dialog was closed before.
            Thread thr = new Thread(() =>
            {
                for (int i = 5;i>0;i--)
                {
                    this.Dispatcher.Invoke(() => { this.lb_timer.Content = i; });
                    Thread.Sleep(1000);
                }
                this.Dispatcher.Invoke(() => { if (this.IsVisible) this.DialogResult = true; });
            });
            thr.Start();
        }
    }
}
