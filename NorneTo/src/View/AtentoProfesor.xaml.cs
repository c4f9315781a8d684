/*
 * A WPF page whose code-behind only loads its markup-defined content and holds no state or
 * handlers.
 */
using NorneTo.Helpers;
using WcfServiceLibraryBackLED;
using System.Windows;
using System.Data.SQLite;
using System.Windows.Controls.Primitives;

namespace NorneTo.View
{
    /// <summary>
    /// Lógica de interacción para AtentoProfesor.xaml
    /// </summary>
    public partial class AtentoProfesor : System.Windows.Controls.Page
    {
        public AtentoProfesor()
        {
            // This builds the page's elements from its XAML, so it must run before any of them is
            // used.
            InitializeComponent();
        }
    }
}
