using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace WcfServiceLibraryBackLED.Tests
{
    public class DetectorTests
    {
        /// <summary>
        /// Polls the query up to 50 times, 100 ms apart (about 5 s), and returns the first
        /// non-empty result, or an empty list once the time runs out.
        /// </summary>
        static List<string> Esperar(string sql)
        {
            for (int i = 0; i < 50; i++)
            {
                List<string> filas = Panel.Consultar(sql);
                if (filas.Count > 0) return filas;
                Thread.Sleep(100);
            }
            return new List<string>();
        }

        /// <summary>
        /// A process of its own, named for the test, that sleeps.
        /// </summary>
        static Process Arrancar(string nombre)
        {
            // Copies /bin/sleep under the test's own name, so the running process carries that
            // name; a copy left by an earlier run is reused.
            string exe = Path.Combine(Path.GetTempPath(), nombre);
            if (!File.Exists(exe)) File.Copy("/bin/sleep", exe);
            // chmod runs every time, so a reused copy can still be started.
            Process.Start("chmod", "+x " + exe).WaitForExit();
            // The argument 30 keeps the process alive 30 seconds, longer than the test needs.
            return Process.Start(exe, "30");
        }

        [Fact]
        public void ModoDetectarApp_shows_and_logs_a_watched_app_by_exact_or_contained_name_until_stopped()
        {
            string imagen = Panel.Imagen((x, y) => x == y, Color.Red);
            // Against a process named "heysleeper": 'heyslee' is exact and does not equal it;
            // 'ysleep' is inexact and contained in it; 'heysleeper' has type 'web'. Only 'ysleep'
            // is expected to be detected and logged.
            Panel.Consultar("insert into tbAplicaciones (processName, titleApp, imageName, exact, type, initialApps) values " +
                "('heyslee', 'Partial name, exact', '', 1, 'app', 1), " +
                "('ysleep', 'Contained', '" + imagen + "', 0, 'app', 0), " +
                "('heysleeper', 'Web of the same name', '', 0, 'web', 1)");
            Process proceso = Arrancar("heysleeper");
            try
            {
                using (Panel panel = new Panel())
                {
                    panel.Servicio.ModoDetectarApp(true);

                    BackLEDEventArgs detectada = panel.Siguiente();
                    Assert.Equal(ServiceHey.State.None, detectada.stateMarquesina);
                    // The frame is the diagonal picture stored for 'ysleep'.
                    Assert.Equal(ServiceHeyTests.DIAGONAL, Panel.Filas(detectada.frame));
                    Assert.NotEmpty(Esperar("select * from tbEventos where tipo = 4"));
                    Assert.Equal(new[] { "ysleep" }, Esperar("select processName from tbEventos where tipo = 2"));

                    panel.Servicio.ModoDetectarApp(false);
                    Assert.NotEmpty(Esperar("select * from tbEventos where tipo = 5"));
                    // Restarting the process after switching off checks that no frame follows
                    // within 2.5 s and no second tipo 2 row is written.
                    proceso.Kill();
                    proceso = Arrancar("heysleeper");
                    Assert.True(panel.Callado(2500));
                    Assert.Single(Panel.Consultar("select * from tbEventos where tipo = 2"));
                }
            }
            finally
            {
                // proceso now holds the second process, because the first was killed and replaced
                // above.
                proceso.Kill();
            }
        }

        /// <summary>
        /// A package folder with its manifest; logo is the Properties/Logo element, or none.
        /// </summary>
        static string Paquete(string logo, params string[] imagenes)
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(dir, "Assets"));
            File.WriteAllText(Path.Combine(dir, "AppxManifest.xml"), "<Package xmlns=\"http://schemas.microsoft.com/appx/manifest/foundation/windows10\"><Properties>" +
                (logo == null ? "" : "<Logo>" + logo + "</Logo>") + "</Properties></Package>");
            // Each picture is as wide as its file name, so "StoreLogo.scale-200.png" is 23 wide,
            // "StoreLogo.png" 13 and "Other.png" 9.
            foreach (string imagen in imagenes) new Bitmap(imagen.Length, 2).Save(Path.Combine(dir, "Assets", imagen));
            return Path.Combine(dir, "app.exe");
        }

        [Fact]
        public void GetModernAppLogo_takes_the_widest_matching_logo_and_else_gives_null()
        {
            Bitmap logo = IconTools.GetModernAppLogo(Paquete(@"Assets\StoreLogo.png", "StoreLogo.png", "StoreLogo.scale-200.png", "Other.png"));
            // The 23-wide scale-200 file wins over the 13-wide plain one, and the logo comes back
            // 23 by 23 even though the file is 2 high.
            Assert.Equal(new Size(23, 23), logo.Size);

            // Null for a manifest without Logo, for a logo with only a non-matching file beside
            // it, and for a logo path that has no file.
            Assert.Null(IconTools.GetModernAppLogo(Paquete(null)));
            Assert.Null(IconTools.GetModernAppLogo(Paquete(@"Assets\StoreLogo.png", "Other.png")));
            Assert.Null(IconTools.GetModernAppLogo(Paquete("Images/StoreLogo.png")));
        }

        [Fact]
        public async Task SaveStudentResponse_over_HTTP_stores_one_row()
        {
            using (Panel panel = new Panel())
            using (HttpClient cliente = new HttpClient())
            {
                string direccion = panel.Hospedar();
                HttpResponseMessage respuesta = await cliente.GetAsync(direccion + "SaveStudentResponse?type=AppDetected&response=Letter_b&subject=0&examMode=true&student=Ana&school=Norne");
                Assert.True(respuesta.IsSuccessStatusCode);

                // response Letter_b is stored as valor 2; examMode reads back as True.
                Assert.Equal(new[] { "2|0|True|Ana|Norne" }, Panel.Consultar("select valor, asignatura, examMode, estudiante, colegio from tbRespuesta where estudiante = 'Ana'"));

                // A database whose table isn't there (yet): the write fails, and the reply says so.
                Panel.Consultar("alter table tbRespuesta rename to tbRespuestaAparte");
                try
                {
                    respuesta = await cliente.GetAsync(direccion + "SaveStudentResponse?type=AppDetected&response=Letter_c&subject=0&examMode=true&student=Eva&school=Norne");
                    Assert.False(respuesta.IsSuccessStatusCode);
                }
                finally
                {
                    // Renamed back in finally because every Panel in the process shares this one
                    // database.
                    Panel.Consultar("alter table tbRespuestaAparte rename to tbRespuesta");
                }
            }
        }
    }
}
