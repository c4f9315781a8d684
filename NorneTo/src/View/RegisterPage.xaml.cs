/*
 * Registration form that checks each field, saves the profile to application settings, and then
 * sends it online on a background task. Each check writes "True" or "False" into the control's
 * Tag, and every check runs before the result is used. IsValidEmail first passes the domain
 * through DomainMapper, which reports failure through the shared invalid field, and then matches
 * the whole address against a pattern. The country combo box lists the regions from .NET's
 * specific cultures, ordered by display name, and preselects the current culture's region.
 */
using NorneTo.Helpers;
using LiveCharts.Helpers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace NorneTo.View
{
    /// <summary>
    /// Lógica de interacción para RegisterPage.xaml
    /// </summary>
    public partial class RegisterPage : Page
    {
        /// <summary>
        /// Keys are lowercase two-letter region codes and values are region display names, in
        /// display-name order.
        /// </summary>
        private Dictionary<string, string> listaPaises { get; set; }
        /// <summary>
        /// Set by DomainMapper while Regex.Replace runs, read by IsValidEmail straight afterwards,
        /// and reset at the start of each IsValidEmail call.
        /// </summary>
        private bool invalid = false;
        public RegisterPage()
        {
            InitializeComponent();
            // The name field starts with the Windows account name.
            tb_nombre.Text = Environment.UserName;
            this.DataContext = this;
            tb_nombre.Focus();
            cb_edad.ItemsSource = LoadAge();
            // LoadAge starts at 0, so index 4 selects age 4.
            cb_edad.SelectedIndex = 4;
            listaPaises = GetAllCountries();
            cb_paises.ItemsSource = listaPaises;
            // SelectedValue yields the region code, and the displayed text is the region name.
            cb_paises.SelectedValuePath = "Key";
            cb_paises.DisplayMemberPath = "Value";
            // IndexOf gives -1 when the current region is not a key, which leaves the combo box
            // with no selection.
            cb_paises.SelectedIndex = getIndexCountry(listaPaises, CultureInfo.CurrentCulture.Name);

        }

        /// <summary>
        /// All fields are checked even after one fails, so every Tag is refreshed; settings are
        /// saved only if camposCorrectos is still true at the end.
        /// </summary>
        private void bt_register_Click(object sender, RoutedEventArgs e)
        {
            bool camposCorrectos = true;

            if (!IsValidEmail(tb_correo.Text))
            {
                tb_correo.Tag = "False";
                camposCorrectos = false;
            } else
            {
                tb_correo.Tag = "True";
            }

            if (!IsValidEmail(tb_correoConf.Text))
            {
                tb_correoConf.Tag = "False";
                camposCorrectos = false;
            }
            else
            {
                tb_correoConf.Tag = "True";
            }

            if (tb_correoConf.Tag.Equals("True") && tb_correo.Tag.Equals("True") && tb_correoConf.Text.Equals(tb_correo.Text))
            {
                tb_correo.Tag = "True";
                tb_correoConf.Tag = "True";
            }
            else
            {
                tb_correo.Tag = "False";
                tb_correoConf.Tag = "False";
                camposCorrectos = false;
            }

            // Trim makes a field that holds only whitespace count as empty; the same rule applies
            // to the next three fields.
            if (tb_nombre.Text.Trim().Length == 0)
            {
                tb_nombre.Tag = "False";
                camposCorrectos = false;
            }
            else
            {
                tb_nombre.Tag = "True";
            }

            if (tb_institucion.Text.Trim().Length == 0)
            {
                tb_institucion.Tag = "False";
                camposCorrectos = false;
            }
            else
            {
                tb_institucion.Tag = "True";
            }


            if (tb_grado.Text.Trim().Length == 0)
            {
                tb_grado.Tag = "False";
                camposCorrectos = false;
            }
            else
            {
                tb_grado.Tag = "True";
            }


            if (tb_poblacion.Text.Trim().Length == 0)
            {
                tb_poblacion.Tag = "False";
                camposCorrectos = false;
            }
            else
            {
                tb_poblacion.Tag = "True";
            }



            if (camposCorrectos)
            {

                Properties.Settings.Default.Name = tb_nombre.Text;
                // SelectedItem is an int from LoadAge, converted to a string and parsed back.
                Properties.Settings.Default.Age = int.Parse(cb_edad.SelectedItem.ToString());
                // Country keeps the displayed name; isoCountry keeps the lowercase code used as
                // the key. Both are empty when no country is chosen.
                Properties.Settings.Default.Country = cb_paises.Text;
                Properties.Settings.Default.isoCountry = Convert.ToString(cb_paises.SelectedValue);
                Properties.Settings.Default.Town = tb_poblacion.Text;
                Properties.Settings.Default.Institution = tb_institucion.Text;
                Properties.Settings.Default.Grade = tb_grado.Text;
                Properties.Settings.Default.Email = tb_correo.Text;
                Properties.Settings.Default.RegistroGuardado = true;
                Properties.Settings.Default.CodigoPersonalizacion = tb_code.Text;

                // The local profile is saved first. The online registration then runs off the UI
                // thread; RegistroEnviado is set only when it returns true, and that thread saves
                // again.
                Properties.Settings.Default.Save();

                System.Threading.Tasks.Task.Run(() =>
                {
                    if (BBDDOnline.Instance.RegisterUserOnline())
                    {
                        Properties.Settings.Default.RegistroEnviado = true;
                    }

                    Properties.Settings.Default.Save();
                });
            }

        }

    /// <summary>
    /// Returns false for null or empty input, for a domain that IdnMapping rejects, for a regex
    /// timeout, or for a failed pattern match.
    /// </summary>
    public bool IsValidEmail(string strIn)
        {
            invalid = false;
            if (String.IsNullOrEmpty(strIn))
                return false;

            // Use IdnMapping class to convert Unicode domain names.
            try
            {
                // Matches from the first "@" to the end of the string, so DomainMapper receives
                // everything after that "@"; the 200 ms timeout turns a runaway match into false.
                strIn = Regex.Replace(strIn, @"(@)(.+)$", this.DomainMapper,
                                      RegexOptions.None, TimeSpan.FromMilliseconds(200));
            }
            catch (RegexMatchTimeoutException)
            {
                return false;
            }

            // Set when GetAscii threw inside DomainMapper.
            if (invalid)
                return false;

            // Return true if strIn is in valid e-mail format.
            try
            {
                // The pattern accepts a quoted local part, or an unquoted one that starts and ends
                // with a letter or digit and has no doubled dots. The domain must be either a
                // bracketed dotted IPv4 literal or dot-separated labels ending in a 2 to 24
                // character label. Matching ignores case.
                return Regex.IsMatch(strIn,
                      @"^(?(\"")(\"".+?(?<!\\)\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))" +
                      @"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$",
                      RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
            }
            catch (RegexMatchTimeoutException)
            {
                return false;
            }
        }

        /// <summary>
        /// Match evaluator: it returns "@" plus the ASCII (Punycode) form of the domain. On
        /// ArgumentException it returns the domain unchanged and sets invalid.
        /// </summary>
        private string DomainMapper(Match match)
        {
            // IdnMapping class with default property values.
            IdnMapping idn = new IdnMapping();

            string domainName = match.Groups[2].Value;
            try
            {
                domainName = idn.GetAscii(domainName);
            }
            catch (ArgumentException)
            {
                invalid = true;
            }
            return match.Groups[1].Value + domainName;
        }

        /// <summary>
        /// Hace una lista de los paises que estan definidos con sus respectivas siglas
        /// en CultureInfo
        /// Usando como key del diccionario las siglas ISO y como value el nombre del país
        /// </summary>
        public Dictionary<string, string> GetAllCountries()
        {
            //creamos un diccionario y lo ordenamos por value, no por key
            var countries = new Dictionary<string, string>();
            // Several cultures can share one region, such as two languages for the same country;
            // the ContainsKey check keeps only the first one found.
            foreach (var culture in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
            {
                var region = new RegionInfo(culture.Name);
                // Region codes that parse as an integer are skipped, so only letter codes get into
                // the list.
                if (!int.TryParse(region.TwoLetterISORegionName.ToLower(), out int i) && !countries.ContainsKey(region.TwoLetterISORegionName.ToLower()))
                {
                    countries.Add(region.TwoLetterISORegionName.ToLower(), region.DisplayName);
                }
            }
            // Rebuilds the dictionary in display-name order, and that order is what the combo box
            // and getIndexCountry see.
            return countries.OrderBy(p => p.Value).ToDictionary(pair => pair.Key, pair => pair.Value);
        }

        /// <summary>
        /// Devuelve el indice respecto a la lista de paises local para saber que viene
        /// por defecto en la caja.
        /// </summary>
        private int getIndexCountry(Dictionary<string, string> listaPaises, String cultureInfoName)
        {
            // The position in Keys matches the combo box index, because both enumerate the same
            // dictionary.
            var info = new RegionInfo(cultureInfoName);
            return listaPaises.Keys.ToList().IndexOf(info.TwoLetterISORegionName.ToLower());
    }

        /// <summary>
        /// Returns the ages 0 through 99, 100 entries, used as the combo box items.
        /// </summary>
        private List<int> LoadAge()
        {
            List<int> ages = new List<int>();
            for(int age = 0; age < 100; age++)
            {
                ages.Add(age);
            }
            return ages;
        }
    }
}
