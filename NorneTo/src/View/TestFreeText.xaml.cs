/*
 * Free-text test page bound to the shared ViewModelTestBase.Instance. Its clear button empties the
 * text box at once. On a separate thread, it also stops the running animation unless the text
 * state is Manual, and then calls VaciarBackLEDEDU.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using WcfServiceLibraryBackLED;
using NorneTo.Helpers;
using System.Web;
using static WcfServiceLibraryBackLED.ServiceHey;
using NorneTo.ViewModel;

namespace NorneTo.View
{
    /// <summary>
    /// Lógica de interacción para TestFreeText.xaml
    /// </summary>
    public partial class TestFreeText : Page
    {

        public TestFreeText()
        {

            InitializeComponent();


            this.DataContext = ViewModelTestBase.Instance;
            
        }

        Process _touchKeyboardProcess = null;
        private void tb_texto_GotFocus(object sender, RoutedEventArgs e)
        {

        }

        private void hasPhysicalKeyboard()
        {
        }

        private void tb_texto_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
            }

            catch (Win32Exception)
            {
            }
            catch (Exception)
            {
            }
        }

        private void bt_borrarTexto_Click(object sender, RoutedEventArgs e)
        {
            // Clicks do nothing while bloquearBotones is set on SignalRManager.Instance.
            if (!SignalRManager.Instance.bloquearBotones)
            {
                // The service calls run on their own thread, so the UI is not held up; the text
                // box is cleared without waiting for them.
                Thread thread = new Thread(() =>
                {
                    // PararAnimacion is called only when EstadoTexto is not State.Manual.
                    if (!ViewModelTestBase.Instance.EstadoTexto.Equals(State.Manual))
                    {
                        MainWindow.servicio.PararAnimacion();
                    }
                    ViewModelTestBase.Instance.VaciarBackLEDEDU();
                });
                thread.Start();
                tb_texto.Text = string.Empty;
            }

        }
    }
}
