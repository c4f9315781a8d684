using System;
using System.Windows.Controls;

namespace NorneTo.View
{
    /// <summary>
    /// Shows the web page that the teacher sends; empty until one comes.
    /// </summary>
    public partial class TestWebView : Page
    {
        public TestWebView()
        {
            InitializeComponent();
        }

        public TestWebView(string url) : this()
        {
            navegador.Navigate(new Uri(url));
        }
    }
}
