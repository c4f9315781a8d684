/*
 * Binds user name, password and email strings and exposes commands for logging in and adding a
 * user. Both handlers read the backing fields rather than the command parameter. The property
 * setters store values without calling RaisePropertyChanged.
 */
using NorneTo.Helpers;
using NorneTo.View;
using System;
using System.Windows;
using System.Windows.Threading;

namespace NorneTo.ViewModel
{
    class ViewModelLogin : ViewModelBase
    {
        private String _userName = "";
        private String _password = "";
        private String _email = "";

        public RelayCommand LoginCommand { get; set; }
        public RelayCommand AddUserCommand { get; set; }
        public RelayCommand AccessGrantedCommand { get; set; }


        #region Atributos

        public String UserName
        {
            get
            {
                return _userName;
            }
            set
            {
                _userName = value;
            }
        }

        public String Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
            }
        }

        public String Email
        {
            get
            {
                return _email;
            }
            set
            {
                _email = value;
            }
        }
        #endregion
        /// <summary>
        /// Only LoginCommand and AddUserCommand get handlers here.
        /// </summary>
        public ViewModelLogin()
        {
            LoginCommand = new RelayCommand(MakeLogin);
            AddUserCommand = new RelayCommand(AddUser);
        }

        private void MakeLogin(object parameter)
        {
            // Length is read directly, so a null set through UserName or Password would throw
            // here. Both fields start as "".
            if (_userName.Length > 0 && _password.Length > 0)
            { 
            }
        }

        private void AddUser(object parameter)
        {
            // This handler makes no length check, so empty strings reach AddUser unchanged.
            BBDD.Instance.AddUser(_userName, _password, _email);
        }
    }
}
