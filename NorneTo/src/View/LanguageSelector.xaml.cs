using System;
using System.Linq;
using System.Resources;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using NorneTo.Helpers;
using NorneTo.Properties;

namespace NorneTo.View
{
    /// <summary>
    /// Lógica de interacción para LanguageSelector.xaml
    /// </summary>
    public partial class LanguageSelector : Page
    {
        private string ActualLanguage
        {
            get { return _actualLanguage; }
            set { _actualLanguage = value; }
        }

        /// <summary>
        /// Holds the saved setting, which carries a leading dot (e.g. ".fr", ".en-US") so it can be
        /// appended straight into a resource file name.
        /// </summary>
        private string _actualLanguage = Settings.Default.Language;

        public LanguageSelector()
        {
            InitializeComponent();
            // Marks the first button whose Tag appears inside the saved value as default, e.g. Tag
            // "fr" matches ".fr".
            foreach (var child in idiomas.Children.OfType<Button>())
            {
                if (ActualLanguage.Contains(child.Tag.ToString()))
                {
                    child.IsDefault = true;
                    break;
                }
            }
        }

        private void bt_Language_Click(object sender, RoutedEventArgs e)
        {
            var language = ((Button) sender).Tag.ToString();
            ChangeLanguage(language);
            // Returns to the page that opened the selector once the language has been applied.
            if (NavigationService.CanGoBack) NavigationService.GoBack();
        }


        private void ChangeLanguage(string language)
        {
            string lang = "";
            if (!ActualLanguage.Contains(language)) //Si el idioma seleccionado coincide con el actual no hacemos nada
            {
                // English lives in the suffix-less ResourceString.xaml, so the saved ".en-US" is
                // blanked to build that file's Uri.
                if (ActualLanguage.Contains("en-US")) ActualLanguage = ""; //ResourceString y ResourceString.en-US son el mismo y no se encuentra
                if (language.Equals("en-US"))
                    lang = ""; //ResourceString y ResourceString.en-US son el mismo y no se encuentra
                else
                    lang = "." + language; // asi funcionan el resto de ficheros

                //Primero quitamos el lenguaje anterior que hemos añadido
                var rd = new ResourceDictionary();
                // Built only to compare its Source with the merged dictionaries; it is never
                // added.
                rd.Source = new Uri("Language/ResourceString" + ActualLanguage + ".xaml", UriKind.Relative);

                var i = Application.Current.Resources.MergedDictionaries.Count;
                // Walks backwards so RemoveAt does not shift indexes still to visit; only the last
                // matching entry is removed.
                for (; i > 0; i--)
                {
                    var r = Application.Current.Resources.MergedDictionaries[i - 1];
                    if (r.Source == rd.Source)
                    {
                        Application.Current.Resources.MergedDictionaries[i - 1].Clear();
                        Application.Current.Resources.MergedDictionaries.RemoveAt(i - 1);
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        break;
                    }
                }
                //Seleccionamos el idoma indicado
                var rs = new ResourceDictionary();
                // If the language file cannot be loaded, the base English dictionary is merged
                // instead.
                try
                {
                    rs.Source = new Uri("Language/ResourceString" + lang + ".xaml", UriKind.Relative);
                }
                catch (Exception)
                {
                    rs.Source = new Uri("Language/ResourceString.xaml", UriKind.Relative);
                }

                Application.Current.Resources.MergedDictionaries.Add(rs);
                // English is saved as ".en-US" so the Contains checks above recognise it next
                // time.
                if (lang.Equals("")) lang = ".en-US"; //default
                Settings.Default.RTL = lang.Equals(".ar"); //arabe es RTL - Por defecto todo está en LTR
                Settings.Default.Language = lang;
                Settings.Default.Save();
                ActualLanguage = lang;
            }
        }
    }
}
