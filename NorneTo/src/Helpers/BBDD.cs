using NorneTo.Model;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using WcfServiceLibraryBackLED;
using static WcfServiceLibraryBackLED.ServiceHey;

namespace NorneTo.Helpers
{
    class BBDD
    {
        public static string BBDDPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\HeyBBDD";
        public static string BBDDConectionString = "";
        public static string BBDDName = "heybbdd.sqlite";
        private static string tbVersion = "tbVersion";
        private static string tbUsers = "tbUsers";
        private static string tbRespuesta = "tbRespuesta";
        private static string tbEventos = "tbEventos";
        private static string tbAplicaciones = "tbAplicaciones";
        private static string tbRegistroDispositivos = "tbRegistroDispositivos";
        private static string tbQuestions = "tbQuestions";
        private static string tbPosiblesRespuestas = "tbPosiblesRespuestas";

        private static object syncRoot = new Object();
        static BBDD instance;

        public static BBDD Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                            instance = new BBDD();
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Constructor de la clase
        /// 1) Establece la ruta de la base de datos
        /// 2) Inicializa la base de datos
        /// </summary>
        public BBDD()
        {
            string BBDDFile = BBDDPath + "\\" + BBDDName;
            BBDDConectionString = @"Data Source=" + BBDDFile + ";";
            initBBDD();
        }

        /// <summary>
        /// Inicializa la base de datos
        /// </summary>
        public void initBBDD()
        {
            string BBDDFile = BBDDPath + "\\" + BBDDName;

            // Se crea el directorio si no existe
            if (!Directory.Exists(BBDDPath)) 
                Directory.CreateDirectory(BBDDPath);

            // Si no existe el fichero de la BD se crea y se forma el contenido.
            if (!File.Exists(BBDDFile))
            {
                Properties.Settings.Default.FirstInitCompleted = false;
                Properties.Settings.Default.Save();
                SQLiteConnection.CreateFile(BBDDFile);

                // Se crean las tablas en la base de datos
                CreateTablesForBBDD();
                Updater_FromV0_ToV3();

                // Registramos en la BD la versión en la que se creó la base de datos.
                RegisterNewVersion(Properties.Settings.Default.Version, Properties.Settings.Default.VersionInt);
            }
            else if (IsNewVersion(Properties.Settings.Default.VersionInt))
                UpdateBBDD();

            // Cargamos la configuración de aplicaciones por defecto en la primera inicialización
            if (!Properties.Settings.Default.FirstInitCompleted)
                AddAppsToBBDDFirstInit(Properties.Resources.Config);
        }

        /// <summary>
        /// Crea las tablas de la base de datos de la versión 0
        /// </summary>
        public void CreateTablesForBBDD()
        {
            using (var con = new SQLiteConnection(BBDDConectionString))
            {
                con.Open();
                string commandText = "";

                using (var command = new SQLiteCommand(commandText, con))
                {
                    commandText = "create table " + tbVersion + " (versionInt int not null primary key, versionText varchar(50), fechaActualizacion datetime)";
                    command.CommandText = commandText;
                    command.ExecuteNonQuery();

                    commandText = "create table " + tbUsers + " (name varchar(50) not null primary key, password varchar(50) not null, email varchar(200))";
                    command.CommandText = commandText;
                    command.ExecuteNonQuery();

                    commandText = "create table " + tbRespuesta + " (valor int, asignatura varchar(50), examMode bit, estudiante varchar(100), colegio varchar(100), texto varchar(500), fecha datetime)";
                    command.CommandText = commandText;
                    command.ExecuteNonQuery();

                    commandText = "create table " + tbEventos + " (tipo int, fecha datetime, processName varchar(50), webName varchar(300))";
                    command.CommandText = commandText;
                    command.ExecuteNonQuery();

                    commandText = "create table " + tbAplicaciones + " (processName varchar(50) not null primary key, titleApp varchar(100), imageName varchar(200), exact bit, themeSound varchar(200), comment varchar(300), type varchar(50), fechaCreacion datetime, initialApps bit)";
                    command.CommandText = commandText;
                    command.ExecuteNonQuery();

                    commandText = "create table " + tbRegistroDispositivos + " (deviceID varchar(50) not null primary key, ticCoordinator varchar(100), schoolName varchar(100))";
                    command.CommandText = commandText;
                    command.ExecuteNonQuery();
                }
            }
        }

        private void Updater_FromV0_ToV3()
        {
            using (var con = new SQLiteConnection(BBDDConectionString))
            {
                con.Open();
                string commandText = "";

                using (var command = new SQLiteCommand(commandText, con))
                {
                    commandText = "create table " + tbQuestions + " (questionID int not null primary key, request text, typeQuestion int)";
                    command.CommandText = commandText;
                    command.ExecuteNonQuery();

                    commandText = "alter table " + tbRespuesta + " ADD questionID int";
                    command.CommandText = commandText;
                    command.ExecuteNonQuery();

                    commandText = "create table " + tbPosiblesRespuestas + " (respuestaID integer not null primary key autoincrement, questionID int not null, typeAnswer int, freeText varchar(500), correctAnswer int, score real, text varchar(100))";
                    command.CommandText = commandText;
                    command.ExecuteNonQuery();
                }
            }
        }

        private void Updater_FromV0_ToV8()
        {
            using (var con = new SQLiteConnection(BBDDConectionString))
            {
                con.Open();
                string commandText = "";

                using (var command = new SQLiteCommand(commandText, con))
                {
                    commandText = "drop table " + tbAplicaciones;
                    command.CommandText = commandText;
                    command.ExecuteNonQuery();

                    commandText = "create table " + tbAplicaciones + " (processName varchar(50) not null primary key, titleApp varchar(100), imageName varchar(200), exact bit, themeSound varchar(200), comment varchar(300), type varchar(50), fechaCreacion datetime, initialApps bit)";
                    command.CommandText = commandText;
                    command.ExecuteNonQuery();

                    AddAppsToBBDDFirstInit(Properties.Resources.Config);
                }
            }
        }

        /// <summary>
        /// Registra una nueva versión en la BD
        /// </summary>
        /// <param name="versionText"></param>
        /// <param name="versionInt"></param>
        public void RegisterNewVersion(string versionText, int versionInt)
        {
            using (var con = new SQLiteConnection(BBDDConectionString))
            {
                con.Open();

                try {
                    string commandText = "insert into " + tbVersion + " (versionInt,versionText,fechaActualizacion) values (?,?,?)";

                    using (var command = new SQLiteCommand(commandText, con))
                    {
                        command.Parameters.AddWithValue("versionInt", versionInt);
                        command.Parameters.AddWithValue("versionText", versionText);
                        command.Parameters.AddWithValue("fechaActualizacion", DateTime.Now);
                        command.ExecuteNonQuery();
                    }
                } catch (Exception) { }
            }
        }

        /// <summary>
        /// Comprueba si existen nuevas versiones en la BBDD
        /// </summary>
        /// <param name="versionInt"></param>
        /// <returns></returns>
        public bool IsNewVersion(int versionInt)
        {
            bool isNewVersion = false;

            int versionIntOld = 0;

            using (var con = new SQLiteConnection(BBDDConectionString))
            {
                con.Open();
                string selectText = "select * from " + tbVersion + " order by fechaActualizacion desc";

                using (var command = new SQLiteCommand(selectText, con))
                using (var reader = command.ExecuteReader())
                {
                    if (reader.Read()) {
                        versionIntOld = (int)reader["versionInt"];

                        if (versionIntOld < versionInt)
                            isNewVersion = true;
                    }

                    reader.Close();
                }
            }

            return isNewVersion;
        }

        /// <summary>
        /// Obtiene el id de la última versión
        /// </summary>
        /// <returns></returns>
        private int GetLastVersionInt()
        {
            int lastVersionInt = 0;

            using (var con = new SQLiteConnection(BBDDConectionString))
            {
                con.Open();
                string selectText = "select * from " + tbVersion + " order by fechaActualizacion desc";

                using (var command = new SQLiteCommand(selectText, con))
                using (var reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        lastVersionInt = (int)reader["versionInt"];
                    }

                    reader.Close();
                }
            }

            return lastVersionInt;
        }

        /// <summary>
        /// Actualiza la base de datos siguiendo las diferentes implementaciones de cada versión
        /// </summary>
        public void UpdateBBDD()
        {
            // Desde la versión siguiente a la última aplicada
            int v = GetLastVersionInt() + 1;
            while(v <= Properties.Settings.Default.VersionInt)
            {
                switch (v)
                {
                    case 3:
                        Updater_FromV0_ToV3();
                        break;
                    case 9:
                        Updater_FromV0_ToV8();
                        break;
                }
                v++;
            }
            RegisterNewVersion(Properties.Settings.Default.Version, Properties.Settings.Default.VersionInt);
        }

        /// <summary>
        /// Inserta una aplicación en la base de datos
        /// </summary>
        public void AddApp(string processName, string titleApp, 
            bool exact = true, string type = null, string image = null, 
            string themeSound = null, string comment = null, bool initialApps = false)
        {
            using (var con = new SQLiteConnection(BBDDConectionString))
            {
                con.Open();
                string commandText = "insert into " + tbAplicaciones + " (processName, titleApp, imageName, exact, themeSound, comment, type, fechaCreacion, initialApps) values (?,?,?,?,?,?,?,?,?)";

                using (var command = new SQLiteCommand(commandText, con))
                {
                    command.Parameters.AddWithValue("processName", processName);
                    command.Parameters.AddWithValue("tittleApp", titleApp);
                    command.Parameters.AddWithValue("image", image);
                    command.Parameters.AddWithValue("exact", exact);
                    command.Parameters.AddWithValue("themeSound", themeSound);
                    command.Parameters.AddWithValue("comment", comment);
                    command.Parameters.AddWithValue("type", type);
                    command.Parameters.AddWithValue("fechaCreacion", DateTime.Now);
                    command.Parameters.AddWithValue("initialApps", initialApps);

                    ExecuteQuery(command);
                }
            }
        }

        private static Task<int> ExecuteQuery(SQLiteCommand command)
        {
            var taskQuery = command.ExecuteNonQueryAsync();

            return taskQuery;
        }

        /// <summary>
        /// Inserta una aplicación en la base de datos
        /// </summary>
        /// <param name="app"></param>
        public void AddApp(ApplicationInfo app)
        {
            AddApp(app.processName, app.name, app.exact, app.type, app.imageName, app.themeSound, app.comment);
        }

        /// <summary>
        /// Inserta una aplicación inicial en la base de datos
        /// </summary>
        /// <param name="app"></param>
        public void AddInitialApp(ApplicationInfo app)
        {
            AddApp(app.processName, app.name, app.exact, app.type, app.imageName, app.themeSound, app.comment, true);
        }

        /// <summary>
        /// Añade las aplicaciones de un fichero de configuración a la BD
        /// </summary>
        public void AddAppsToBBDDFirstInit(byte[] configFile)
        {
            string pathConfigFile = MainWindow.ApplicationExePath + "\\configuration\\ConfigBBDD.bkl"; // Nombre temporal de la config que se recibe por archivo

            // Escribimos la configuración de aplicaciones en un fichero
            File.WriteAllBytes(pathConfigFile, configFile);

            // Desserializar el fichero de configuración
            var ser = new DataContractJsonSerializer(typeof(List<ApplicationInfo>));

            var task = Task.Run(() => {
                // Si exise el archivo se desserializa y añade la configuración a la BD
                if (File.Exists(pathConfigFile))
                {
                    Stream config = File.OpenRead(pathConfigFile);
                    List<ApplicationInfo> listApps = (List<ApplicationInfo>)ser.ReadObject(config);
                    config.Close();

                    // Añadir aplicaciones
                    foreach (ApplicationInfo app in listApps)
                    {
                        if (!AppExist(app))
                            AddInitialApp(app);
                    }

                    // Eliminar fichero de configuración
                    File.Delete(pathConfigFile);

                    // Indicar que ya se realizó la primera inicialización.
                    Properties.Settings.Default.FirstInitCompleted = true;
                    Properties.Settings.Default.Save();
                }
            });
        }

        /// <summary>
        /// Comprueba si una aplicación existe en la bd
        /// </summary>
        /// <param name="app"></param>
        /// <returns></returns>
        public bool AppExist(WcfServiceLibraryBackLED.ApplicationInfo app)
        {
            return AppExist(app.processName);
        }

        /// <summary>
        /// Comprueba si una aplicación existe en la bd
        /// </summary>
        /// <param name="processName"></param>
        /// <returns></returns>
        public bool AppExist(string processName)
        {
            bool exist = false;
            using (var con = new SQLiteConnection(BBDDConectionString))
            {
                con.Open();
                string commandText = "select * from " + tbAplicaciones + " where processName = @processName";

                using (var command = new SQLiteCommand(commandText, con))
                {
                    command.Parameters.AddWithValue("@processName", processName);

                    using (var reader = command.ExecuteReader())
                    {
                        if (reader.HasRows)
                            exist = true;
                        reader.Close();
                    }
                }
            }

            return exist;
        }

        /// <summary>
        /// Obtiene la información de una aplicación
        /// </summary>
        /// <param name="processName"></param>
        /// <returns></returns>
        public ApplicationInfo SelectApp(string processName)
        {
            ApplicationInfo app = new ApplicationInfo();

            using (var con = new SQLiteConnection(BBDDConectionString))
            {
                con.Open();
                string commandText = "select * from " + tbAplicaciones + " where processName = @processName";

                using (var command = new SQLiteCommand(commandText, con))
                {
                    command.Parameters.AddWithValue("@processName", processName);

                    using (var reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            app.processName = reader["processName"].ToString();
                            app.name = reader["titleApp"].ToString();
                            app.imageName = reader["imageName"].ToString();
                            app.exact = (bool)reader["exact"];
                            app.themeSound = reader["themeSound"].ToString();
                            app.comment = reader["comment"].ToString();
                            app.type = reader["type"].ToString();
                        }
                        reader.Close();
                    }
                }
            }

            return app;
        }

        /// <summary>
        /// Actualiza la información de una aplicación existente en la BD
        /// </summary>
        /// <param name="processName"></param>
        /// <param name="titleApp"></param>
        /// <param name="exact"></param>
        /// <param name="type"></param>
        /// <param name="image"></param>
        /// <param name="themeSound"></param>
        /// <param name="comment"></param>
        public void UpdateApp(string processName, string titleApp, bool exact = true, string type = null, string image = null, string themeSound = null, string comment = null)
        {
            using (var con = new SQLiteConnection(BBDDConectionString))
            {
                con.Open();
                string commandText = "update " + tbAplicaciones + " set titleApp = @titleApp, imageName = @image, exact = @exact, themeSound = @themeSound, comment = @comment, type = @type where processName = @processName";

                using (SQLiteCommand command = new SQLiteCommand(commandText, con))
                {
                    command.Parameters.AddWithValue("@titleApp", titleApp);
                    command.Parameters.AddWithValue("@image", image);
                    command.Parameters.AddWithValue("@exact", exact);
                    command.Parameters.AddWithValue("@themeSound", themeSound);
                    command.Parameters.AddWithValue("@comment", comment);
                    command.Parameters.AddWithValue("@type", type);
                    command.Parameters.AddWithValue("@processName", processName);

                    ExecuteQuery(command);
                }
            }
        }

        /// <summary>
        /// Actualiza la información de una aplicación existente en la BD
        /// </summary>
        /// <param name="app"></param>
        public void UpdateApp(ApplicationInfo app)
        {
            UpdateApp(app.processName, app.name, app.exact, app.type, app.imageName, app.themeSound, app.comment);
        }

        /// <summary>
        /// Inserta una respuesta en la base de datos
        /// </summary>
        /// <param name="opcion"></param>
        /// <param name="asignatura"></param>
        /// <param name="examMode"></param>
        /// <param name="estudiante"></param>
        /// <param name="colegio"></param>
        /// <param name="texto"></param>
        public void InsertRespuesta(Response opcion, string asignatura, bool examMode, string estudiante, string colegio, string texto, int questionID = -1)
        {
            using (var con = new SQLiteConnection(BBDDConectionString))
            {
                con.Open();

                // Para mantener compatibilidad con versiones anteriores, primero intentamos insertar una repuesta especificando el id de la pregunta.
                // Si no existe el campo porque la versión es antigua, entonces se inserta una respuesta con la estructura antigua.

                string commandText = "insert into " + tbRespuesta + " (valor, asignatura, examMode, estudiante, colegio, texto, fecha, questionID) values (?,?,?,?,?,?,?,?)";
                
                using (var command = new SQLiteCommand(commandText, con))
                {
                    command.Parameters.AddWithValue("valor", opcion);
                    command.Parameters.AddWithValue("asignatura", asignatura);
                    command.Parameters.AddWithValue("examMode", examMode);
                    command.Parameters.AddWithValue("estudiante", estudiante);
                    command.Parameters.AddWithValue("colegio", colegio);
                    command.Parameters.AddWithValue("texto", texto);
                    command.Parameters.AddWithValue("fecha", DateTime.Now);
                    command.Parameters.AddWithValue("questionID", questionID);

                    var taskQuery = ExecuteQuery(command);
                    if (taskQuery.Status == TaskStatus.Faulted)
                    {
                        commandText = "insert into " + tbRespuesta + " (valor, asignatura, examMode, estudiante, colegio, texto, fecha) values (?,?,?,?,?,?,?)";

                        using (var command2 = new SQLiteCommand(commandText, con))
                        {
                            command2.Parameters.AddWithValue("valor", opcion);
                            command2.Parameters.AddWithValue("asignatura", asignatura);
                            command2.Parameters.AddWithValue("examMode", examMode);
                            command2.Parameters.AddWithValue("estudiante", estudiante);
                            command2.Parameters.AddWithValue("colegio", colegio);
                            command2.Parameters.AddWithValue("texto", texto);
                            command2.Parameters.AddWithValue("fecha", DateTime.Now);

                            ExecuteQuery(command2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inserta una respuesta en la base de datos. << Sobrecargada >>
        /// </summary>
        /// <param name="opcion"></param>
        public void InsertRespuesta(Response opcion, int questionID = -1)
        {
            InsertRespuesta(opcion, null, false, null, null, null, questionID);
        }

        /// <summary>
        /// Inserta una respuesta en la base de datos. << Sobrecargada >>
        /// </summary>
        /// <param name="opcion"></param>
        /// <param name="examMode"></param>
        public void InsertRespuesta(Response opcion, bool examMode, int questionID = -1)
        {
            InsertRespuesta(opcion, null, examMode, null, null, null, questionID);
        }

        /// <summary>
        /// Inserta una respuesta en la base de datos. << Sobrecargada >>
        /// </summary>
        /// <param name="opcion"></param>
        /// <param name="texto"></param>
        /// <param name="examMode"></param>
        public void InsertRespuesta(Response opcion, string texto, bool examMode, int questionID = -1)
        {
            InsertRespuesta(opcion, null, examMode, null, null, texto, questionID);
        }

        /// <summary>
        /// Obtiene todas las respuestas de la BBDD
        /// </summary>
        /// <returns>Lista de respuestas</returns>
        public List<Respuestas> SelectAllStudentsResponse(DateTime fechaInicio = new DateTime())
        {
            List<Respuestas> listaRespuestas = new List<Respuestas>();
            using (var con = new SQLiteConnection(BBDDConectionString))
            {
                con.Open();
                string selectRespuestasText = "select * from " + tbRespuesta + " where fecha >= ?";
                using (var commandRespuestas = new SQLiteCommand(selectRespuestasText, con))
                {
                    commandRespuestas.Parameters.AddWithValue("fecha", fechaInicio);
                    using (var readerRespuestas = commandRespuestas.ExecuteReader())
                    {
                        while (readerRespuestas.Read())
                        {
                            Respuestas r = new Respuestas();

                            r.TeclaPulsada = (Response)readerRespuestas["valor"];
                            r.Asignatura = readerRespuestas["asignatura"].ToString();
                            r.ExamMode = (bool)readerRespuestas["examMode"];
                            r.Estudiante = readerRespuestas["estudiante"].ToString();
                            r.Colegio = readerRespuestas["colegio"].ToString();
                            r.Texto = readerRespuestas["texto"].ToString();
                            r.Fecha = DateTime.Parse(readerRespuestas["fecha"].ToString());

                            listaRespuestas.Add(r);
                        }

                        readerRespuestas.Close();
                    }
                }
            }

            return listaRespuestas;
        }

        /// <summary>
        /// Obtiene todas las respuestas de la BBDD filtrado por el tipo seleccionado
        /// </summary>
        /// <returns>Lista de respuestas</returns>
        public List<Respuestas> SelectAllStudentsResponseByType(DateTime fechaInicio = new DateTime(),string tipo = "todas")
        {
            List<Response> responses = new List<Response>();
            switch (tipo)
            {
                case "semaforo":
                    responses.Add(Response.Tick);
                    responses.Add(Response.Question);
                    responses.Add(Response.Stop);
                    responses.Add(Response.OnlyTeacher);
                    break;
                case "abcd":
                    responses.Add(Response.A);
                    responses.Add(Response.B);
                    responses.Add(Response.C);
                    responses.Add(Response.D);
                    responses.Add(Response.E);
                    break;
                case "si_no":
                    responses.Add(Response.Yes);
                    responses.Add(Response.No);
                    break;
                case "textoLibre":
                    responses.Add(Response.FreeText);
                    break;
                case "numValoration":
                    responses.Add(Response.one0);
                    responses.Add(Response.one1);
                    responses.Add(Response.one2);
                    responses.Add(Response.one3);
                    responses.Add(Response.one4);
                    responses.Add(Response.one5);
                    responses.Add(Response.one6);
                    responses.Add(Response.one7);
                    responses.Add(Response.one8);
                    responses.Add(Response.one9);
                    responses.Add(Response.one10);
                    break;
                case "emojiValoration":
                    responses.Add(Response.DS1);
                    responses.Add(Response.DS2);
                    responses.Add(Response.DS3);
                    responses.Add(Response.DS4);
                    responses.Add(Response.DS6);
                    responses.Add(Response.DS7);
                    break;
            }

            List<Respuestas> listaRespuestas = new List<Respuestas>();
            using (var con = new SQLiteConnection(BBDDConectionString))
            {
                con.Open();
                string selectRespuestasText = "select * from " + tbRespuesta + " where fecha >= ?";
                using (var commandRespuestas = new SQLiteCommand(selectRespuestasText, con))
                {
                    commandRespuestas.Parameters.AddWithValue("fecha", fechaInicio);

                    using (var readerRespuestas = commandRespuestas.ExecuteReader())
                    {
                        while (readerRespuestas.Read())
                        {
                            Respuestas r = new Respuestas();
                            r.Asignatura = readerRespuestas["asignatura"].ToString();
                            r.ExamMode = (bool)readerRespuestas["examMode"];
                            r.Estudiante = readerRespuestas["estudiante"].ToString();
                            r.Colegio = readerRespuestas["colegio"].ToString();
                            r.Texto = readerRespuestas["texto"].ToString();
                            r.Fecha = DateTime.Parse(readerRespuestas["fecha"].ToString());

                            if (responses.Contains((Response)readerRespuestas["valor"]))
                            {
                                r.TeclaPulsada = (Response)readerRespuestas["valor"];
                                listaRespuestas.Add(r);
                            }
                            else
                            {
                                if (tipo.Equals("todas") && ((Response)readerRespuestas["valor"])!= Response.NO_RESPONSE)
                                {
                                    switch ((Response)readerRespuestas["valor"])
                                    {
                                        case Response.Tick:
                                        case Response.Question:
                                        case Response.Stop:
                                        case Response.OnlyTeacher:
                                            r.TeclaPulsada = Response.semaforo;
                                            break;
                                        case Response.A:
                                        case Response.B:
                                        case Response.C:
                                        case Response.D:
                                        case Response.E:
                                            r.TeclaPulsada = Response.abcd;
                                            break;
                                        case Response.Yes:
                                        case Response.No:
                                            r.TeclaPulsada = Response.yes_no;
                                            break;
                                        case Response.FreeText:
                                            r.TeclaPulsada = Response.textoLibre;
                                            break;
                                        case Response.one0:
                                        case Response.one1:
                                        case Response.one2:
                                        case Response.one3:
                                        case Response.one4:
                                        case Response.one5:
                                        case Response.one6:
                                        case Response.one7:
                                        case Response.one8:
                                        case Response.one9:
                                        case Response.one10:
                                            r.TeclaPulsada = Response.valoration;
                                            break;
                                        case Response.DS1:
                                        case Response.DS2:
                                        case Response.DS3:
                                        case Response.DS4:
                                        case Response.DS6:
                                        case Response.DS7:
                                            r.TeclaPulsada = Response.emoji;
                                            break;
                                        case Response.inRow:
                                            r.TeclaPulsada = Response.inRow;
                                            break;
                                    }
                                    listaRespuestas.Add(r);
                                }
                            }
                        }

                        readerRespuestas.Close();
                    }
                }
            }

            return listaRespuestas;
        }

        /// <summary>
        /// Inserta una pregunta en la BD.
        /// </summary>
        /// <param name="question"></param>
        public void InsertQuestion(Model.Question question)
        {
            using (var con = new SQLiteConnection(BBDDConectionString))
            {
                con.Open();

                // Se introducen los valores de la pregunta.
                string commandText = "insert into " + tbQuestions + " (questionID, request, typeQuestion) values (?,?,?)";
                using (var command = new SQLiteCommand(commandText, con))
                {
                    command.Parameters.AddWithValue("questionID", question.questionID);
                    command.Parameters.AddWithValue("request", question.request);
                    command.Parameters.AddWithValue("typeQuestion", question.type);
                    ExecuteQuery(command);
                }

                int correctAnswer = 0;

                // Se introducen las posibles repuestas de la pregunta dependiendo de cómo hayan sido planteadas.
                switch (question.type)
                {
                    case Model.Question.Request.abcd:

                        commandText = "insert into " + tbPosiblesRespuestas + " (questionID, typeAnswer, text, correctAnswer, score) values (?,?,?,?,?)";
                        
                        using (var command = new SQLiteCommand(commandText, con))
                        {
                            command.Parameters.AddWithValue("questionID", question.questionID);
                            command.Parameters.AddWithValue("typeAnswer", Response.A);
                            command.Parameters.AddWithValue("text", question.A);
                            correctAnswer = question.response.Equals(Response.A) ? 1 : 0;
                            command.Parameters.AddWithValue("correctAnswer", correctAnswer);
                            command.Parameters.AddWithValue("score", correctAnswer);
                            ExecuteQuery(command);
                        }

                        commandText = "insert into " + tbPosiblesRespuestas + " (questionID, typeAnswer, text, correctAnswer, score) values (?,?,?,?,?)";
                        
                        using (var command = new SQLiteCommand(commandText, con))
                        {
                            command.Parameters.AddWithValue("questionID", question.questionID);
                            command.Parameters.AddWithValue("typeAnswer", Response.B);
                            command.Parameters.AddWithValue("text", question.B);
                            correctAnswer = question.response.Equals(Response.B) ? 1 : 0;
                            command.Parameters.AddWithValue("correctAnswer", correctAnswer);
                            command.Parameters.AddWithValue("score", correctAnswer);
                            ExecuteQuery(command);
                        }

                        commandText = "insert into " + tbPosiblesRespuestas + " (questionID, typeAnswer, text, correctAnswer, score) values (?,?,?,?,?)";
                        
                        using (var command = new SQLiteCommand(commandText, con))
                        {
                            command.Parameters.AddWithValue("questionID", question.questionID);
                            command.Parameters.AddWithValue("typeAnswer", Response.C);
                            command.Parameters.AddWithValue("text", question.C);
                            correctAnswer = question.response.Equals(Response.C) ? 1 : 0;
                            command.Parameters.AddWithValue("correctAnswer", correctAnswer);
                            command.Parameters.AddWithValue("score", correctAnswer);
                            ExecuteQuery(command);
                        }

                        commandText = "insert into " + tbPosiblesRespuestas + " (questionID, typeAnswer, text, correctAnswer, score) values (?,?,?,?,?)";
                        
                        using (var command = new SQLiteCommand(commandText, con))
                        {
                            command.Parameters.AddWithValue("questionID", question.questionID);
                            command.Parameters.AddWithValue("typeAnswer", Response.D);
                            command.Parameters.AddWithValue("text", question.D);
                            correctAnswer = question.response.Equals(Response.D) ? 1 : 0;
                            command.Parameters.AddWithValue("correctAnswer", correctAnswer);
                            command.Parameters.AddWithValue("score", correctAnswer);
                            ExecuteQuery(command);
                        }

                        commandText = "insert into " + tbPosiblesRespuestas + " (questionID, typeAnswer, text, correctAnswer, score) values (?,?,?,?,?)";

                        using (var command = new SQLiteCommand(commandText, con))
                        {
                            command.Parameters.AddWithValue("questionID", question.questionID);
                            command.Parameters.AddWithValue("typeAnswer", Response.E);
                            command.Parameters.AddWithValue("text", question.E);
                            correctAnswer = question.response.Equals(Response.E) ? 1 : 0;
                            command.Parameters.AddWithValue("correctAnswer", correctAnswer);
                            command.Parameters.AddWithValue("score", correctAnswer);
                            ExecuteQuery(command);
                        }

                        break;

                    case Model.Question.Request.freeText:

                        commandText = "insert into " + tbPosiblesRespuestas + " (questionID, typeAnswer, freeText, correctAnswer, score) values (?,?,?,?,?)";

                        using (var command = new SQLiteCommand(commandText, con))
                        {
                            correctAnswer = 1;
                            command.Parameters.AddWithValue("questionID", question.questionID);
                            command.Parameters.AddWithValue("typeAnswer", Response.FreeText);
                            command.Parameters.AddWithValue("freeText", question.FreeResponse);
                            command.Parameters.AddWithValue("correctAnswer", correctAnswer);
                            command.Parameters.AddWithValue("score", correctAnswer);
                            ExecuteQuery(command);
                        }

                        break;

                    case Model.Question.Request.yes_no:

                        commandText = "insert into " + tbPosiblesRespuestas + " (questionID, typeAnswer, correctAnswer, score) values (?,?,?,?)";

                        using (var command = new SQLiteCommand(commandText, con))
                        {
                            correctAnswer = question.response == Response.Yes ? 1 : 0;
                            command.Parameters.AddWithValue("questionID", question.questionID);
                            command.Parameters.AddWithValue("typeAnswer", Response.Yes);
                            command.Parameters.AddWithValue("correctAnswer", correctAnswer);
                            command.Parameters.AddWithValue("score", correctAnswer);
                            ExecuteQuery(command);
                        }

                        commandText = "insert into " + tbPosiblesRespuestas + " (questionID, typeAnswer, correctAnswer, score) values (?,?,?,?)";

                        using (var command = new SQLiteCommand(commandText, con))
                        {
                            correctAnswer = question.response == Response.No ? 1 : 0;
                            command.Parameters.AddWithValue("questionID", question.questionID);
                            command.Parameters.AddWithValue("typeAnswer", Response.No);
                            command.Parameters.AddWithValue("correctAnswer", correctAnswer);
                            command.Parameters.AddWithValue("score", correctAnswer);
                            ExecuteQuery(command);
                        }

                        break;
                }
            }
        }


        private void InsertEvent(TypeStat tipo, string processName, string webName)
        {
            using (var con = new SQLiteConnection(BBDDConectionString))
            {
                con.Open();
                string commandText = "insert into " + tbEventos + " (tipo, fecha, processName, webName) values (?,?,?,?)";

                using (var command = new SQLiteCommand(commandText, con))
                {
                    command.Parameters.AddWithValue("tipo", tipo);
                    command.Parameters.AddWithValue("fecha", DateTime.Now);
                    command.Parameters.AddWithValue("processName", processName);
                    command.Parameters.AddWithValue("webName", webName);

                    ExecuteQuery(command);
                }
            }
        }

        /// <summary>
        /// Registra el evento de inicinizar la aplicación
        /// </summary>
        public void RegisterInitApp()
        {
            InsertEvent(TypeStat.AlexiaIn, null, null);
        }

        /// <summary>
        /// Registra el evento de cierre de sesión
        /// </summary>
        public void RegisterEndApp()
        {
            InsertEvent(TypeStat.AlexiaOut, null, null);
        }

        /// <summary>
        /// Registra el evento de app detectada
        /// </summary>
        public void RegisterAppDetected(string processName)
        {
            InsertEvent(TypeStat.AppDetected, processName, null);
        }

        /// <summary>
        /// Registra el evento de web detectada
        /// </summary>
        public void RegisterWebDetected(string webName)
        {
            InsertEvent(TypeStat.WebDetected, null, webName);
        }

        /// <summary>
        /// Registra el evento de estado del detector de apps
        /// </summary>
        /// <param name="enabled"></param>
        public void RegisterAppDetectorState(bool enabled)
        {
            TypeStat type = enabled ? TypeStat.StartAppDetectorMenu : TypeStat.StopAppDetectorMenu;
            InsertEvent(type, null, null);
        }

        /// <summary>
        /// Registra el evento de estado del detector de webs
        /// </summary>
        /// <param name="enabled"></param>
        public void RegisterWebDetectorState(bool enabled)
        {
            TypeStat type = enabled ? TypeStat.StartdWebDetectorMenu : TypeStat.StopWebDetectorMenu;
            InsertEvent(type, null, null);
        }

        /// <summary>
        /// Obtiene todos los eventos desde la fecha de inicio indicada
        /// </summary>
        /// <param name="fechaInicio"></param>
        /// <returns></returns>
        public List<EventsApp> SelectAllEvents(DateTime fechaInicio = new DateTime())
        {
            List<EventsApp> listEvents = new List<EventsApp>();
            using (var con = new SQLiteConnection(BBDDConectionString))
            {
                con.Open();
                string selectRespuestasText = "select * from " + tbEventos + " where fecha >= ?";
                using (var commandRespuestas = new SQLiteCommand(selectRespuestasText, con))
                {
                    commandRespuestas.Parameters.AddWithValue("fecha", fechaInicio);
                    using (var readerRespuestas = commandRespuestas.ExecuteReader())
                    {
                        while (readerRespuestas.Read())
                        {
                            EventsApp evento = new EventsApp();

                            evento.Tipo = (TypeStat)readerRespuestas["tipo"];
                            evento.Fecha = DateTime.Parse(readerRespuestas["fecha"].ToString());
                            evento.ProcessName = readerRespuestas["processName"].ToString();
                            evento.WebName = readerRespuestas["webName"].ToString();

                            listEvents.Add(evento);
                        }

                        readerRespuestas.Close();
                    }
                }
            }

            return listEvents;
        }

        /// <summary>
        /// Indica si hay usuarios en la BBDD
        /// </summary>
        /// <returns></returns>
        public bool UserExist()
        {
            bool existUser = false;
            using (var con = new SQLiteConnection(BBDDConectionString))
            {
                con.Open();
                string commandText = "SELECT COUNT(*) FROM " + tbUsers;

                using (var command = new SQLiteCommand(commandText, con))
                {
                    object queryResult = command.ExecuteScalar();

                    if (int.Parse(queryResult.ToString()) > 0)
                        existUser = true;
                }
            }

            return existUser;
        }

        /// <summary>
        /// Añade un usuario en la BBDD
        /// </summary>
        /// <param name="name"></param>
        /// <param name="password"></param>
        /// <param name="email"></param>
        public void AddUser(string name, string password, string email)
        {
            string passwordEncript = cipherPassword(password);

            using (var con = new SQLiteConnection(BBDDConectionString))
            {
                con.Open();
                string commandText = "insert into " + tbUsers + " (name,password,email) values (?,?,?)";

                using (var command = new SQLiteCommand(commandText, con))
                {
                    command.Parameters.AddWithValue("name", name);
                    command.Parameters.AddWithValue("password", passwordEncript);
                    command.Parameters.AddWithValue("email", email);

                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Actualiza el email de un usuario de la BBDD
        /// </summary>
        /// <param name="email"></param>
        public void UpdateEmailUser(string email)
        {
            
            using (var con = new SQLiteConnection(BBDDConectionString))
            {
                con.Open();
                string commandText = "update " + tbUsers + " set email = @email";

                using (SQLiteCommand command = new SQLiteCommand(commandText, con))
                {
                    command.Parameters.AddWithValue("@email", email);

                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Actualiza la contraseña del usuario de la BBDD
        /// </summary>
        /// <param name="newPassword"></param>
        /// <param name="oldPassword"></param>
        /// <param name="userName"></param>
        public bool UpdatePassword(string newPassword, string oldPassword, string userName)
        {
            if (Autenthication(userName, oldPassword))
            { 
                using (var con = new SQLiteConnection(BBDDConectionString))
                {
                    con.Open();
                    string commandText = "update " + tbUsers + " set password = @newPassword";

                    using (SQLiteCommand command = new SQLiteCommand(commandText, con))
                    {
                        command.Parameters.AddWithValue("@newPassword", cipherPassword(newPassword));

                        command.ExecuteNonQuery();
                    }
                }
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Auntentica un usuario con su contraseña en la BBDD
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public bool Autenthication(string userName, string password)
        {
            bool autenticate = false;
            string passwordEncript, email;

            string passwordDB = cipherPassword(password);
            using (var con = new SQLiteConnection(BBDDConectionString))
            {
                con.Open();
                string commandText = "select * from " + tbUsers + " where name = @name";

                using (var command = new SQLiteCommand(commandText, con))
                {
                    command.Parameters.AddWithValue("@name", userName);

                    using (var reader = command.ExecuteReader())
                    {

                        if (reader.Read())
                        {
                            passwordEncript = reader["password"].ToString();
                            email = reader["email"].ToString();

                            if (passwordEncript.Equals(passwordDB))
                                autenticate = true;
                        }

                        reader.Close();
                    }
                }
            }

            return autenticate;
        }

        /// <summary>
        /// Encripta una contraseña
        /// </summary>
        /// <param name="password"></param>
        /// <returns></returns>
        private string cipherPassword(string password)
        {
            byte[] msgBytes = System.Text.Encoding.ASCII.GetBytes(password);
            msgBytes = new SHA256Managed().ComputeHash(msgBytes);
            string messageEncode = System.Text.Encoding.ASCII.GetString(msgBytes);

            return messageEncode;
        }
    }
}
