using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Data.SQLite;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using WcfServiceLibraryBackLED;
using Xunit;

namespace WcfServiceLibraryBackLED.Tests
{
    /// <summary>
    /// A ServiceHey as a host holds it, with every frame it raises queued for the test.
    /// </summary>
    public sealed class Panel : IDisposable
    {
        public readonly ServiceHey Servicio;
        readonly BlockingCollection<BackLEDEventArgs> alertas = new BlockingCollection<BackLEDEventArgs>();

        /// <summary>
        /// The registry stand-in, and a database with the tables that the client creates, in a
        /// folder of its own that stands for %AppData%.
        /// </summary>
        static Panel()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Raiz(), "stubs", "registry"));
            string appData = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", appData);
            Directory.CreateDirectory(Path.Combine(appData, "HeyBBDD"));
            BaseDeDatos = "Data Source=" + Path.Combine(appData, "HeyBBDD", "heybbdd.sqlite");
            Consultar("create table tbRespuesta (valor int, asignatura varchar(50), examMode bit, estudiante varchar(100), colegio varchar(100), texto varchar(500), fecha datetime)");
            Consultar("create table tbEventos (tipo int, fecha datetime, processName varchar(50), webName varchar(300))");
            Consultar("create table tbAplicaciones (processName varchar(50) not null primary key, titleApp varchar(100), imageName varchar(200), exact bit, themeSound varchar(200), comment varchar(300), type varchar(50), fechaCreacion datetime, initialApps bit)");
        }

        static readonly string BaseDeDatos;

        /// <summary>
        /// Runs the SQL on the database; each row comes back as its columns joined by '|'.
        /// </summary>
        public static List<string> Consultar(string sql)
        {
            using (SQLiteConnection conexion = new SQLiteConnection(BaseDeDatos))
            using (SQLiteCommand comando = new SQLiteCommand(sql, conexion))
            {
                conexion.Open();
                List<string> filas = new List<string>();
                using (SQLiteDataReader lector = comando.ExecuteReader())
                    while (lector.Read())
                        filas.Add(string.Join("|", Enumerable.Range(0, lector.FieldCount).Select(i => lector.GetValue(i))));
                return filas;
            }
        }

        /// <summary>
        /// Serves the ServiceHey over HTTP on 127.0.0.1 as the example host does; returns its address.
        /// </summary>
        public string Hospedar()
        {
            string direccion = "http://127.0.0.1:" + (18700 + new Random().Next(1000)) + "/";
            host = new WebServiceHost(Servicio, new Uri(direccion));
            host.AddServiceEndpoint(typeof(IServiceHey), new WebHttpBinding(), "")
                .EndpointBehaviors.Add(new CustomHeaderEndpointBehavior(CustomHeaderEndpointBehavior.CorsHeaders));
            host.Open();
            return direccion;
        }

        WebServiceHost host;

        public Panel()
        {
            Servicio = new ServiceHey();
            Servicio.CallAlert += (s, e) => alertas.Add(e);
        }

        public static string Raiz()
        {
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs"))) dir = dir.Parent;
            return dir.FullName;
        }

        public BackLEDEventArgs Siguiente()
        {
            BackLEDEventArgs e;
            Assert.True(alertas.TryTake(out e, 5000), "no frame raised");
            return e;
        }

        public bool Callado(int ms)
        {
            BackLEDEventArgs e;
            return !alertas.TryTake(out e, ms);
        }

        /// <summary>
        /// Frames up to and including the first in the given state.
        /// </summary>
        public List<BackLEDEventArgs> Hasta(ServiceHey.State estado)
        {
            List<BackLEDEventArgs> frames = new List<BackLEDEventArgs>();
            do frames.Add(Siguiente()); while (frames.Last().stateMarquesina != estado);
            return frames;
        }

        /// <summary>
        /// The frame as the example host prints it: '#' lit, '.' off, rows joined by '/'.
        /// </summary>
        public static string Filas(Bitmap frame)
        {
            return string.Join("/", Enumerable.Range(0, frame.Height).Select(y =>
                new string(Enumerable.Range(0, frame.Width).Select(x => frame.GetPixel(x, y).ToArgb() == Color.Black.ToArgb() ? '.' : '#').ToArray())));
        }

        public static string Imagen(Func<int, int, bool> encendido, Color color)
        {
            Bitmap bmp = new Bitmap(8, 8);
            for (int y = 0; y < 8; y++)
                for (int x = 0; x < 8; x++)
                    bmp.SetPixel(x, y, encendido(x, y) ? color : Color.Black);
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bmp");
            bmp.Save(path, System.Drawing.Imaging.ImageFormat.Bmp);
            return path;
        }

        public void Dispose()
        {
            host?.Close();
            Servicio.PararAnimacion();
        }
    }
}
