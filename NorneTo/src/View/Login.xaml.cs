/*
 * Signs in an existing user or registers one, then moves to UserSettings. The constructor leaves
 * only one action button visible, chosen by whether BBDD already reports a user, so each click
 * handler serves one mode.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using NorneTo.Helpers;
using NorneTo.ViewModel;
using LiveCharts;

namespace NorneTo.View
{
    /// <summary>
    /// Interaction logic for Login.xaml
    /// </summary>
    public partial class Login : Page
    {
        public Login()
        {
            InitializeComponent();
            DataContext = new ViewModelLogin();
            //Coprobamos si ya hay usuario y si no, operamos en modo "Añadir usuario"
            if (BBDD.Instance.UserExist())
                bt_addUser.Visibility = Visibility.Hidden;
            else
                bt_check.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Does nothing when either field is empty. A rejected pair shows an error and keeps the
        /// page open.
        /// </summary>
        private void bt_check_Click(object sender, RoutedEventArgs e)
        {
            string user = tb_user.Text;
            string pass = tb_password.Password;
            if (user.Length > 0 && pass.Length > 0)
            {
                if (BBDD.Instance.Autenthication(user, pass))
                {
                    NavigationService.Navigate(new UserSettings());
                }
                else
                {
                    MessageBox.Show("Error al introducir la clave");
                }
            }
        }

        /// <summary>
        /// Unlike sign-in, empty fields go straight to AddUser. Any exception it throws is reported
        /// and the page stays put.
        /// </summary>
        private void bt_addUser_Click(object sender, RoutedEventArgs e)
        {
            string user = tb_user.Text;
            string pass = tb_password.Password;
            try
            {
                BBDD.Instance.AddUser(user, pass, "");
                NavigationService.Navigate(new UserSettings());
            }
            catch (Exception)
            {
                MessageBox.Show("Error al añadir usuario");
            }
        }
    }
}
