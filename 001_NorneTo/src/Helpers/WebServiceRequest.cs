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
            string Data;
            Data = "username=" + WebUtility.UrlEncode(_username); ;
            Data = Data + "&password=" + WebUtility.UrlEncode(_password);

            try
            {
                var request = (HttpWebRequest)WebRequest.Create(Url);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.Accept = "Accept=text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";
                byte[] PostBuffer = Encoding.ASCII.GetBytes(Data);
                request.ContentLength = PostBuffer.Length;
                Stream PostData = request.GetRequestStream();
                await PostData.WriteAsync(PostBuffer, 0, PostBuffer.Length);
                PostData.Close();

                var response = await request.GetResponseAsync();

                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    var text = await reader.ReadToEndAsync();
                    var values = JsonConvert.DeserializeObject<Dictionary<string, string>>(text);
                    string rsp1 = values["validate"];
                    validate = Convert.ToBoolean(rsp1);

                    string rsp2 = values["IDPerson"];
                    IDPerson = Convert.ToInt32(rsp2);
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

                var content = new FormUrlEncodedContent(values);

                string responseString;
                using (var client = new HttpClient())
                {
                    var response = await client.PostAsync("https://203.0.113.10/PHPHeyWebService/Api.php?apicall=login", content);
                    responseString = await response.Content.ReadAsStringAsync();
                }

                var data = JObject.Parse(responseString);

                bool validate1 = Convert.ToBoolean(data["validate"]);
                int IDPerson1 = Convert.ToInt32(data["IDPerson"]);

                string Name1 = Convert.ToString(data["Name"]);
                string Surname1 = Convert.ToString(data["Surname"]);
                string Email1 = Convert.ToString(data["Email"]);
                string Photo1 = Convert.ToString(data["Photo"]);

                if (validate1 == true)
                {
                    Properties.Settings.Default.NombreHey = Name1;
                    Properties.Settings.Default.ApellidoHey = Surname1;
                    Properties.Settings.Default.EmailHey = Email1;
                    Properties.Settings.Default.FotoHey = Photo1;
                    Properties.Settings.Default.NickHey = _username;
                }
                else
                {
                    Properties.Settings.Default.NombreHey = "";
                    Properties.Settings.Default.ApellidoHey = "";
                    Properties.Settings.Default.EmailHey = "";
                    Properties.Settings.Default.FotoHey = "";
                    Properties.Settings.Default.NickHey = "";
                }

                SignalRManager.Instance.loginHey(validate1);
                if (validate1) crearFicheroLogin(_username, IDPerson1);
            }
            catch (Exception)
            {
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

            string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\HeyBBDD\\credentials.json";
            using (StreamWriter file = File.CreateText(path))
            using (JsonTextWriter jsonWriter = new JsonTextWriter(file))
            {
                credentialsJSON.WriteTo(jsonWriter);
            }
        }
    }
}
