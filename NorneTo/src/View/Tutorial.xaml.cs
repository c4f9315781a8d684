using NorneTo.ViewModel;
using System;
using System.Windows.Media.Imaging;

using System.Windows.Controls;
using System.Windows.Media.Animation;

using WcfServiceLibraryBackLED;

namespace NorneTo.View
{
    /// <summary>
    /// Lógica de interacción para Tutorial.xaml
    /// </summary>
    public partial class Tutorial : Page
    {
        private readonly ViewModelTutorial tutorial = new ViewModelTutorial();
        private int pagina = 0;

        public Tutorial()
        {
            // Unlike the test pages, no DataContext is set here.
            InitializeComponent();
            MostrarPagina();
        }

        /// <summary>
        /// Shows the picture of the current page of the tutorial.
        /// </summary>
        private void MostrarPagina()
        {
            img_pagina.Source = new BitmapImage(new Uri("pack://application:,,," + tutorial.Pages[pagina].Image));
        }

        /// <summary>
        /// Before the first page, back leaves the tutorial.
        /// </summary>
        private void bt_atras_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (pagina > 0)
            {
                pagina--;
                MostrarPagina();
            }
            else if (NavigationService.CanGoBack) NavigationService.GoBack();
        }

        /// <summary>
        /// After the last page, next leaves the tutorial.
        /// </summary>
        private void bt_siguiente_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (pagina < tutorial.Pages.Count - 1)
            {
                pagina++;
                MostrarPagina();
            }
            else if (NavigationService.CanGoBack) NavigationService.GoBack();
        }
    }
}
