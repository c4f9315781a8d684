/*
 * Sends login requests to a PHP web service and passes the outcome to the rest of the app. login2
 * posts the username and password as a form and reads a JSON reply. It then copies the profile
 * fields into user settings or clears them, reports the result to SignalRManager.Instance and, on
 * success, writes the username and person id to a credentials file. loginExterno hands Google or
 * Office account data to SignalRManager according to a type code. The public methods are async
 * void, so callers cannot await them, and results come back only through the settings and
 * SignalRManager.
 */
using NorneTo.ViewModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Windows;
using System.Windows.Media.Animation;

namespace NorneTo.Helpers
{
    class WebServiceRequest
    {
        public async static void login(string _username, string _password)
        {
            bool validate = false;
            int IDPerson = -1;
            string Url = "https://203.0.113.10/PHPHeyWebService/Api.php?apicall=login";
            // Each value is URL-encoded so that characters such as & or = in a password can't
            // split the form fields.
            string Data = "username=" + WebUtility.UrlEncode(_username);
            Data = Data + "&password=" + WebUtility.UrlEncode(_password);

            try
            {
                var request = (HttpWebRequest)WebRequest.Create(Url);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.Accept = "Accept=text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";
                byte[] PostBuffer = Encoding.ASCII.GetBytes(Data);
                // ContentLength must be set before GetRequestStream and must match the ASCII bytes
                // written below.
                request.ContentLength = PostBuffer.Length;
                Stream PostData = request.GetRequestStream();
                await PostData.WriteAsync(PostBuffer, 0, PostBuffer.Length);
                PostData.Close();

                var response = await request.GetResponseAsync();

                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    var text = await reader.ReadToEndAsync();
                    // The reply is expected to be a JSON object whose validate and IDPerson values
                    // convert to bool and int.
                    var values = JsonConvert.DeserializeObject<Dictionary<string, string>>(text);
                    validate = Convert.ToBoolean(values["validate"]);
                    IDPerson = Convert.ToInt32(values["IDPerson"]);
                }
            }
            catch (WebException)
            {
            }
        }

        public async static void login2(string _username, string _password)
        {
            try
            {
                var values = new Dictionary<string, string>()
                    {
                        { "username", _username },
                        { "password", _password }
                    };

                // FormUrlEncodedContent encodes the pairs itself, so no manual UrlEncode is needed
                // here.
                var content = new FormUrlEncodedContent(values);

                string responseString;
                using (var client = new HttpClient())
                {
                    var response = await client.PostAsync("https://203.0.113.10/PHPHeyWebService/Api.php?apicall=login", content);
                    responseString = await response.Content.ReadAsStringAsync();
                }

                var data = JObject.Parse(responseString);

                // JObject indexing gives null for a missing key, and Convert.ToBoolean(null) is
                // false, so a reply without validate counts as a failed login.
                bool validate = Convert.ToBoolean(data["validate"]);
                int idPerson = Convert.ToInt32(data["IDPerson"]);

                string name = Convert.ToString(data["Name"]);
                string surname = Convert.ToString(data["Surname"]);
                string email = Convert.ToString(data["Email"]);
                string photo = Convert.ToString(data["Photo"]);

                if (validate)
                {
                    Properties.Settings.Default.NombreHey = name;
                    Properties.Settings.Default.ApellidoHey = surname;
                    Properties.Settings.Default.EmailHey = email;
                    Properties.Settings.Default.FotoHey = photo;
                    Properties.Settings.Default.NickHey = _username;
                }
                else
                {
                    // A failed login blanks every stored profile field, so nothing from an earlier
                    // user remains.
                    Properties.Settings.Default.NombreHey = "";
                    Properties.Settings.Default.ApellidoHey = "";
                    Properties.Settings.Default.EmailHey = "";
                    Properties.Settings.Default.FotoHey = "";
                    Properties.Settings.Default.NickHey = "";
                }

                // The result is reported before the file is written, and the credentials file is
                // written only after a successful login.
                SignalRManager.Instance.loginHey(validate);
                if (validate) crearFicheroLogin(_username, idPerson);
            }
            catch (Exception)
            {
                // An exception from the request, the JSON parsing or the file write ends here and
                // reports a failed login.
                SignalRManager.Instance.loginHey(false);
            }
        }

        public async static void loginExterno(string _username, string _usersurname, string _email, string _foto, int _tipo)
        {
            try
            {
                var client = new HttpClient();
                var values = new Dictionary<string, string>() {
                            { "username", _username },
                            { "usersurname", _usersurname },
                            { "email", _email },
                            { "tipo", _tipo.ToString() }
                        };

                // Type 1 goes to the Google login with the photo and type 2 to the Office login
                // without it. Any other value does nothing.
                if (_tipo == 1) SignalRManager.Instance.LoginGoogle(_email, _username, _usersurname, _foto);
                else if (_tipo == 2) SignalRManager.Instance.LoginOffice(_email, _username, _usersurname);
            }
            catch (Exception)
            {

            }
        }

        static void crearFicheroLogin(string username, int idPerson)
        {
            JObject credentialsJSON = new JObject(
                new JProperty("Username", username),
                new JProperty("idPerson", idPerson)
            );

            // The path is in the roaming application data folder. File.CreateText replaces an
            // existing file and throws if the HeyBBDD folder does not exist.
            string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\HeyBBDD\\credentials.json";
            using (StreamWriter file = File.CreateText(path))
            using (JsonTextWriter jsonWriter = new JsonTextWriter(file))
            {
                credentialsJSON.WriteTo(jsonWriter);
            }
        }
    }
}
