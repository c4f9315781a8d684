using NorneTo.Model;
using Microsoft.Identity.Client;
using System;
using System.Windows;

namespace NorneTo
{
    /// <summary>
    /// Lógica de interacción para App.xaml
    /// </summary>
    public partial class App : Application
    {
        private static System.Threading.Mutex _mutex = null;

        //Client ID is the unique Application (client) ID assigned to your app by Azure AD when the app was registered at https://portal.azure.com
        private static string ClientId = "YOUR_CLIENT_ID";

        //Note: Tokens service is global for the app and may be used and shared by multiple modules 
        private static PublicClientApplication _clientApp = TokenCacheHelper.GetUserCache((PublicClientApplication)
            PublicClientApplicationBuilder.Create(ClientId).WithAuthority("https://login.microsoftonline.com/common").Build());

        /// <summary>
        /// StartupUri is set in code before base.OnStartup, which opens MainWindow from it.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            StartupUri = new System.Uri("MainWindow.xaml", System.UriKind.Relative);

            base.OnStartup(e);
        }

        /// <summary>
        /// One client for the whole app. It was built at type load with the "common" authority and
        /// the shared user token cache.
        /// </summary>
        public static PublicClientApplication PublicClientApp { get { return _clientApp; } }
    }
}
