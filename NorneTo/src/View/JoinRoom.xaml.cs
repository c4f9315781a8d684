/*
 * Join page where the user enters a class name and, without an external login, a nickname before
 * joining a session through SignalRManager.Instance.QuickJoin. The constructor fills the boxes
 * from saved settings and hides the nickname controls when any of the LoginGoogle, LoginOffice or
 * LoginHey flags is set. The click handler checks the required fields, saves or clears the stored
 * nick according to the checkbox, saves settings, and only then joins. Cancel calls LogOut.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using WcfServiceLibraryBackLED;


using Microsoft.AspNet.SignalR.Client;
using System.Web;
using NorneTo.ViewModel;

namespace NorneTo.View
{
    /// <summary>
    /// Lógica de interacción para JoinRoom.xaml
    /// </summary>
    public partial class JoinRoom : Page
    {
        public JoinRoom()
        {
            InitializeComponent();
            // Binds to the shared ViewModelTestBase.Instance singleton, the same object the test
            // pages use as their DataContext.
            this.DataContext = ViewModelTestBase.Instance;
            // The text box is overwritten only when the saved value is non-empty.
            if (!Properties.Settings.Default.Clase.Equals(""))
            {
                tb_signalRClassName.Text = Properties.Settings.Default.Clase;
            }
            if (!Properties.Settings.Default.Nick.Equals(""))
            {
                tb_signalRNickName.Text = Properties.Settings.Default.Nick;
            }
            // The nickname box is hidden here but keeps any saved nick placed in it above, so that
            // text is still what bt_check_Click reads.
            if (Properties.Settings.Default.LoginGoogle || Properties.Settings.Default.LoginOffice ||
                Properties.Settings.Default.LoginHey)
            {
                tb_signalRNickName.Visibility = Visibility.Collapsed;
                lb_nick.Visibility = Visibility.Collapsed;
                cb_guardarNick.Visibility = Visibility.Collapsed;
            }
            else
            {
                tb_signalRNickName.Visibility = Visibility.Visible;
                lb_nick.Visibility = Visibility.Visible;
                cb_guardarNick.Visibility = Visibility.Visible;
            }
            // Restores the checkbox to the choice stored by the last successful join attempt.
            cb_guardarNick.IsChecked = Properties.Settings.Default.EstadoCheck;
        }

        private void bt_check_Click(object sender, RoutedEventArgs e)
        {
            string classname = tb_signalRClassName.Text;
            string nickname = tb_signalRNickName.Text;
            if (Properties.Settings.Default.LoginGoogle || Properties.Settings.Default.LoginOffice ||
                Properties.Settings.Default.LoginHey)
            {
                // With an external login, only the class name is required, because the nickname
                // controls are collapsed.
                if (String.IsNullOrEmpty(classname))
                {
                    MessageBoxCustom messageBoxCustom = new MessageBoxCustom(Application.Current.Resources["mandatory_fields"] as String, MainWindow.MainWindowObject);
                    messageBoxCustom.ShowDialog();
                    return;
                }
            } 
            else
            {
                if (String.IsNullOrEmpty(nickname) || String.IsNullOrEmpty(classname))
                {
                    MessageBoxCustom messageBoxCustom = new MessageBoxCustom(Application.Current.Resources["mandatory_fields"] as String, MainWindow.MainWindowObject);
                    messageBoxCustom.ShowDialog();
                    return;
                }
            }

            // IsChecked is a bool?, so a null state falls into the else branch and clears the
            // stored nick.
            if (cb_guardarNick.IsChecked == true)
            {
                Properties.Settings.Default.Nick = nickname;
                Properties.Settings.Default.EstadoCheck = true;
            }
            else
            {
                Properties.Settings.Default.Nick = "";
                Properties.Settings.Default.EstadoCheck = false;
            }
            // Settings are written before QuickJoin is called.
            Properties.Settings.Default.Save();

            SignalRManager.Instance.QuickJoin(classname, nickname);
        }

        /// <summary>
        /// This handler only calls LogOut and does no navigation of its own.
        /// </summary>
        private void bt_cancelar_Click(object sender, RoutedEventArgs e)
        {
            SignalRManager.Instance.LogOut();
        }
    }
}
