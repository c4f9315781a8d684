using Microsoft.AspNet.SignalR.Client;
using NorneTo.Model;
using System;
using System.Threading.Tasks;
using System.Windows;
using WcfServiceLibraryBackLED;

namespace NorneTo.ViewModel
{
    /// <summary>
    /// The connection to the teacher's class hub (address: the HubUrl setting). The hub's messages
    /// are raised as CallAlert on the UI thread; the answers and notifications of the student go
    /// back to it. It also holds the state of the question in course and of the logins.
    /// </summary>
    class SignalRManager : ViewModelBase
    {
        #region Singleton

        private static SignalRManager instance;
        private static readonly object syncRoot = new object();

        public static SignalRManager Instance
        {
            get
            {
                lock (syncRoot)
                {
                    if (instance == null) instance = new SignalRManager();
                    return instance;
                }
            }
        }

        #endregion

        #region Variables

        private const string HUB = "ClassHub";

        public event EventHandler<SignalR_EventArgs> CallAlert;

        private HubConnection connection;
        private IHubProxy hub;
        private int _score;
        private string _estadoRespuesta = "";
        private bool _respuesta;

        public int Score { get => _score; set { _score = value; RaisePropertyChanged("Score"); } }
        public string EstadoRespuesta { get => _estadoRespuesta; set { _estadoRespuesta = value; RaisePropertyChanged("EstadoRespuesta"); } }
        public bool Respuesta { get => _respuesta; set { _respuesta = value; RaisePropertyChanged("Respuesta"); } }
        public bool bloquearBotones { get; set; }
        public bool bloqueado { get; set; }
        public bool preguntaEnCurso { get; set; }
        public bool preguntaRespondida { get; set; }
        public Question question { get; set; }
        public bool ConectadoClase { get; private set; }

        #endregion

        #region Clase

        /// <summary>
        /// Joins the class room on the hub under the nick (or, when logged in, the profile's name).
        /// The room is kept in the settings. Raises conectivity with the result.
        /// </summary>
        public void QuickJoin(string room, string nick)
        {
            Properties.Settings.Default.Clase = room;
            Properties.Settings.Default.Save();
            if (String.IsNullOrEmpty(nick)) nick = Properties.Settings.Default.NombreHey;

            connection?.Stop();
            connection = new HubConnection(Properties.Settings.Default.HubUrl);
            hub = connection.CreateHubProxy(HUB);
            hub.On<Question>("question", q =>
            {
                question = q;
                preguntaEnCurso = true;
                preguntaRespondida = false;
                Raise(new SignalR_EventArgs() { tipoEvento = SignalR_EventArgs.TypeEvent.question, Question = q });
            });
            hub.On<Question>("response", q => Raise(new SignalR_EventArgs() { tipoEvento = SignalR_EventArgs.TypeEvent.response, Question = q }));
            hub.On("cleanQuestion", () =>
            {
                preguntaEnCurso = false;
                Raise(new SignalR_EventArgs() { tipoEvento = SignalR_EventArgs.TypeEvent.cleanQuestion });
            });
            hub.On<string>("url", url => Raise(new SignalR_EventArgs() { tipoEvento = SignalR_EventArgs.TypeEvent.url, Url = url }));
            HubConnection propia = connection;
            connection.Closed += () =>
            {
                if (propia == connection) Disconnected();
            };

            connection.Start()
                .ContinueWith(t => t.IsFaulted ? t : hub.Invoke("JoinRoom", room, nick)).Unwrap()
                .ContinueWith(t =>
                {
                    ConectadoClase = !t.IsFaulted;
                    Raise(new SignalR_EventArgs()
                    {
                        tipoEvento = SignalR_EventArgs.TypeEvent.conectivity,
                        ConectadoClase = ConectadoClase,
                        ConnectionCannotBeenStablished = t.IsFaulted,
                        Room = room,
                        Nick = nick
                    });
                });
        }

        /// <summary>
        /// Leaves the class and the login.
        /// </summary>
        public void LogOut()
        {
            HubConnection old = connection;
            connection = null;
            old?.Stop();
            Properties.Settings.Default.LoginHey = false;
            Properties.Settings.Default.LoginGoogle = false;
            Properties.Settings.Default.LoginOffice = false;
            Properties.Settings.Default.Save();
            Disconnected();
            Raise(new SignalR_EventArgs() { tipoEvento = SignalR_EventArgs.TypeEvent.logOut });
        }

        private void Disconnected()
        {
            ConectadoClase = false;
            preguntaEnCurso = false;
            Raise(new SignalR_EventArgs() { tipoEvento = SignalR_EventArgs.TypeEvent.disconnect });
        }

        /// <summary>
        /// Sends the answer to the question to the teacher; the free text only for free-text
        /// questions.
        /// </summary>
        public void SendResponseObject(Question question, ServiceHey.Response response, string freeText)
        {
            Send("SendResponse", question.questionID, (int)response, freeText);
        }

        /// <summary>
        /// Tells the teacher of a state of the student (1: hand raised), on or off.
        /// </summary>
        public void sendNotificationToTeacher(int kind, bool state)
        {
            Send("Notify", kind, state);
        }

        private void Send(string method, params object[] args)
        {
            if (ConectadoClase) hub.Invoke(method, args);
        }

        #endregion

        #region Login

        public void loginHey(bool validate)
        {
            Properties.Settings.Default.LoginHey = validate;
            Properties.Settings.Default.Save();
            Raise(new SignalR_EventArgs() { tipoEvento = SignalR_EventArgs.TypeEvent.loginHey, Validate = validate });
        }

        public void LoginGoogle(string email, string name, string surname, string photo)
        {
            Login(email, name, surname, photo);
            Properties.Settings.Default.LoginGoogle = true;
            Properties.Settings.Default.Save();
            Raise(new SignalR_EventArgs() { tipoEvento = SignalR_EventArgs.TypeEvent.loginGoogle, EmailGoogle = email, NameGoogle = name, SurnameGoogle = surname, Foto = photo });
        }

        public void LoginOffice(string email, string name, string surname)
        {
            Login(email, name, surname, "");
            Properties.Settings.Default.LoginOffice = true;
            Properties.Settings.Default.Save();
            Raise(new SignalR_EventArgs() { tipoEvento = SignalR_EventArgs.TypeEvent.loginOffice, EmailOffice = email, NameOffice = name, SurnameOffice = surname });
        }

        /// <summary>
        /// The profile of a login from outside is kept as the student's profile.
        /// </summary>
        private void Login(string email, string name, string surname, string photo)
        {
            Properties.Settings.Default.EmailHey = email;
            Properties.Settings.Default.NombreHey = name;
            Properties.Settings.Default.ApellidoHey = surname;
            Properties.Settings.Default.FotoHey = photo;
        }

        #endregion

        /// <summary>
        /// Raises the event on the UI thread and returns when its handlers are done.
        /// </summary>
        private void Raise(SignalR_EventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() => CallAlert?.Invoke(this, e));
        }
    }
}
