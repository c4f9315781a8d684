using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Net.NetworkInformation;
using System.Data.SQLite;

namespace WcfServiceLibraryBackLED
{
    /// <summary>
    /// Local SQLite store for watched applications and usage events. The connection string lives in
    /// static fields, so every call uses the path last passed to setConnectionString.
    /// </summary>
    internal class BBDD
    {
        #region Singleton

        static BBDD instance;
        static readonly object syncRoot = new object();
        /// <summary>
        /// Instancia que pone en local las funciones de la back
        /// </summary>
        public static BBDD Instance
        {
            get
            {
                // Uso de bloqueo doble para la recuperación de instancias
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        // The second null check is needed because another thread may have created
                        // the instance while this one waited on the lock.
                        if (instance == null) instance = new BBDD();
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Must run before any query, since the connection string starts empty. The path is
        /// inserted unquoted, so it must not contain a semicolon.
        /// </summary>
        public void setConnectionString(string pathBBDD)
        {
            BBDDConectionString = "Data Source=" + pathBBDD + ";";
            BBDDPath = pathBBDD;
        }

        #endregion

        #region variables estaticas

        //BBDD
        public static string BBDDConectionString = "";
        public static string BBDDPath = "";
        static string tbUsers = "tbUsers";
        static string tbEventos = "tbEventos";
        static string tbAplicaciones = "tbAplicaciones";
        static string tbRespuesta = "tbRespuesta";

        #endregion

        #region Funciones privadas

        /// <summary>
        /// Each call opens its own connection, and the finally closes it even if the insert throws.
        /// The AddWithValue calls follow the column list one to one for the ? placeholders, so keep
        /// both in the same order.
        /// </summary>
        public void AddApp(string processName, string titleApp, bool exact = true, string type = null, string image = null, string themeSound = null, string comment = null, bool initialApps = false)
        {
            SQLiteConnection connection = new SQLiteConnection(BBDDConectionString);
            connection.Open();
            try
            {
                string query = "insert into " + tbAplicaciones + " (processName, titleApp, imageName, exact, themeSound, comment, type, fechaCreacion, initialApps) values (?,?,?,?,?,?,?,?,?)";
                using (var command = new SQLiteCommand(query, connection))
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
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Stored with initialApps false, while AddInitialApp stores true. SelectApps returns one
        /// group or the other by this flag.
        /// </summary>
        public void AddApp(ApplicationInfo app)
        {
            AddApp(app.processName, app.name, app.exact, app.type, app.imageName, app.themeSound, app.comment, false);
        }

        public void AddInitialApp(ApplicationInfo app)
        {
            AddApp(app.processName, app.name, app.exact, app.type, app.imageName, app.themeSound, app.comment, true);
        }
        public bool AppExist(ApplicationInfo app)
        {
            return AppExist(app.processName);
        }

        /// <summary>
        /// True if one or more rows match. Duplicate rows for the same process name are not told
        /// apart.
        /// </summary>
        public bool AppExist(string processName)
        {
            bool exist = false;

            SQLiteConnection connection = new SQLiteConnection(BBDDConectionString);
            connection.Open();
            try
            {
                var query = "select * from " + tbAplicaciones + " where processName = @processName";
                using (var command = new SQLiteCommand(query, connection))
                {
                    command.Parameters.AddWithValue("@processName", processName);

                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        if (reader.HasRows) exist = true;
                        reader.Close();
                    }
                }
            }
            finally
            {
                connection.Close();
            }

            return exist;
        }

        /// <summary>
        /// Reads only the first matching row. With no match, Read returns false and the first
        /// column access throws, so the name must already exist.
        /// </summary>
        public ApplicationInfo SelectApp(string processName)
        {
            ApplicationInfo app = new ApplicationInfo();

            SQLiteConnection connection = new SQLiteConnection(BBDDConectionString);
            connection.Open();
            try
            {
                var query = "select * from " + tbAplicaciones + " where processName = @processName";
                using (var command = new SQLiteCommand(query, connection))
                {
                    command.Parameters.AddWithValue("@processName", processName);

                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        reader.Read();
                        app.processName = reader["processName"].ToString();
                        app.name = reader["titleApp"].ToString();
                        app.imageName = reader["imageName"].ToString();
                        // The cast relies on the column reading back as a boolean, and a NULL
                        // there throws. NULL text columns instead become an empty string through
                        // ToString.
                        app.exact = (bool)reader["exact"];
                        app.themeSound = reader["themeSound"].ToString();
                        app.comment = reader["comment"].ToString();
                        app.type = reader["type"].ToString();
                        reader.Close();
                    }
                }
            }
            finally
            {
                connection.Close();
            }

            return app;
        }

        /// <summary>
        /// Returns either the initial set or the user-added set, never both. The list is empty when
        /// no row has that flag value.
        /// </summary>
        public List<ApplicationInfo> SelectApps(bool initialApps = false)
        {
            List<ApplicationInfo> list = new List<ApplicationInfo>();

            SQLiteConnection connection = new SQLiteConnection(BBDDConectionString);
            connection.Open();
            try
            {
                var query = "select * from " + tbAplicaciones + " where initialApps = @initialApps";
                using (var command = new SQLiteCommand(query, connection))
                {
                    command.Parameters.AddWithValue("@initialApps", initialApps);

                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            ApplicationInfo app = new ApplicationInfo();
                            app.processName = reader["processName"].ToString();
                            app.name = reader["titleApp"].ToString();
                            app.imageName = reader["imageName"].ToString();
                            app.exact = (bool)reader["exact"];
                            app.themeSound = reader["themeSound"].ToString();
                            app.comment = reader["comment"].ToString();
                            app.type = reader["type"].ToString();
                            list.Add(app);
                        }
                        reader.Close();
                    }
                }
            }
            finally
            {
                connection.Close();
            }

            return list;
        }

        /// <summary>
        /// Every row with this processName is updated. fechaCreacion and initialApps keep their
        /// stored values. Parameters here are named, so their order is free.
        /// </summary>
        public void UpdateApp(string processName, string titleApp, bool exact = true, string type = null, string image = null, string themeSound = null, string comment = null)
        { 

            SQLiteConnection connection = new SQLiteConnection(BBDDConectionString);
            connection.Open();
            try
            {
                var query = "update " + tbAplicaciones + " set titleApp = @titleApp, imageName = @image, exact = @exact, themeSound = @themeSound, comment = @comment, type = @type where processName = @processName";
                SQLiteCommand command = new SQLiteCommand(query, connection);
                command.Parameters.AddWithValue("@titleApp", titleApp);
                command.Parameters.AddWithValue("@image", image);
                command.Parameters.AddWithValue("@exact", exact);
                command.Parameters.AddWithValue("@themeSound", themeSound);
                command.Parameters.AddWithValue("@comment", comment);
                command.Parameters.AddWithValue("@type", type);
                command.Parameters.AddWithValue("@processName", processName);

                ExecuteQuery(command);
            }
            finally
            {
                connection.Close();
            }
        }

        public void UpdateApp(ApplicationInfo app)
        {
            UpdateApp(app.processName, app.name, app.exact, app.type, app.imageName, app.themeSound, app.comment);
        }

        /// <summary>
        /// Rows are stamped with local time. Events that concern no app or web pass null for
        /// processName and webName.
        /// </summary>
        void InsertEvent( ServiceHey.TypeStat tipo, string processName, string webName)
        {
            SQLiteConnection connection = new SQLiteConnection(BBDDConectionString);
            connection.Open();
            try
            {
                string query = "insert into "+tbEventos+" (tipo, fecha, processName, webName) values (?,?,?,?)";
                using (var command = new SQLiteCommand(query, connection))
                {
                    command.Parameters.AddWithValue("tipo", tipo);
                    command.Parameters.AddWithValue("fecha", DateTime.Now);
                    command.Parameters.AddWithValue("processName", processName);
                    command.Parameters.AddWithValue("webName", webName);
                    ExecuteQuery(command);
                }
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// The command runs before the task is returned. A failure writes the SQL text to the
        /// console and is thrown on to the caller.
        /// </summary>
        private static Task<int> ExecuteQuery(SQLiteCommand command)
        {
            var task = command.ExecuteNonQueryAsync();

            //error handling
            if (task.Exception != null)
            {
                Console.WriteLine(command.CommandText);
                task.GetAwaiter().GetResult();
            }
            return task;
        }

        #endregion

        #region Funciones publicas

        /// <summary>
        /// One student response, stamped with local time; the response is stored as its number.
        /// </summary>
        public void InsertRespuesta(ServiceHey.Response valor, string asignatura, bool examMode, string estudiante, string colegio)
        {
            SQLiteConnection connection = new SQLiteConnection(BBDDConectionString);
            connection.Open();
            try
            {
                string query = "insert into " + tbRespuesta + " (valor, asignatura, examMode, estudiante, colegio, fecha) values (@valor, @asignatura, @examMode, @estudiante, @colegio, @fecha)";
                using (var command = new SQLiteCommand(query, connection))
                {
                    command.Parameters.AddWithValue("@valor", (int)valor);
                    command.Parameters.AddWithValue("@asignatura", asignatura);
                    command.Parameters.AddWithValue("@examMode", examMode);
                    command.Parameters.AddWithValue("@estudiante", estudiante);
                    command.Parameters.AddWithValue("@colegio", colegio);
                    command.Parameters.AddWithValue("@fecha", DateTime.Now);
                    ExecuteQuery(command);
                }
            }
            finally
            {
                connection.Close();
            }
        }

        public void RegisterInitApp()
        {
            InsertEvent(ServiceHey.TypeStat.initHey,null,null);
        }
        public void RegisterEndApp()
        {
            InsertEvent(ServiceHey.TypeStat.endHey, null, null);
        }
        public void RegisterAppDetected(string processName)
        {
            InsertEvent(ServiceHey.TypeStat.appDetector, processName, null);
        }
        public void RegisterWebDetected(string webName)
        {
            InsertEvent(ServiceHey.TypeStat.webDetector, null, webName);
        }
        /// <summary>
        /// Switching the detector on and off is logged as two distinct event types.
        /// </summary>
        public void RegisterAppDetectorState(bool enabled)
        {
            ServiceHey.TypeStat tipo;
            if (enabled)
                tipo = ServiceHey.TypeStat.initDetectApp;
            else
                tipo = ServiceHey.TypeStat.endDetectApp;

            InsertEvent(tipo, null,null);
        }
        #endregion
    }
}
