using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;

namespace WcfServiceLibraryBackLED
{
    /// <summary>
    /// The app and web detector: watches the running processes for the apps and webs listed in
    /// the database, shows each one on the panel when it appears and logs it; and the student
    /// responses stored in the same database.
    /// </summary>
    public partial class ServiceHey
    {
        const int VIGILANCIA_MS = 1000;
        const string TIPO_WEB = "web";
        static readonly string[] NAVEGADORES = { "chrome", "firefox", "msedge", "iexplore", "opera", "brave" };

        /// <summary>
        /// The client's database folder, %AppData%\HeyBBDD, where the statistics also look for the
        /// icons of detected apps.
        /// </summary>
        static readonly string carpetaBBDD = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "HeyBBDD");

        // Each switch bumps its counter; a watcher runs while the counter is still its own.
        int vigiaApps;
        int vigiaWeb;

        /// <summary>
        /// Starts (true) or stops (false) watching for the listed apps; both are logged.
        /// </summary>
        public void ModoDetectarApp(bool estado)
        {
            int propia = Interlocked.Increment(ref vigiaApps);
            EnSegundoPlano(() => BBDD.Instance.RegisterAppDetectorState(estado));
            if (estado) EnSegundoPlano(() => Vigilar(() => propia == vigiaApps, false));
        }

        /// <summary>
        /// Starts (true) or stops (false) watching the browsers' window titles for the listed webs.
        /// </summary>
        public void ModoBrowser(bool estado)
        {
            int propia = Interlocked.Increment(ref vigiaWeb);
            if (estado) EnSegundoPlano(() => Vigilar(() => propia == vigiaWeb, true));
        }

        /// <summary>
        /// Every second, looks for each listed app (or web) among the running processes (or the
        /// browsers' window titles). One that was not there the time before is shown and logged.
        /// </summary>
        void Vigilar(Func<bool> sigue, bool webs)
        {
            HashSet<string> vistos = new HashSet<string>();
            while (sigue())
            {
                try
                {
                    List<ApplicationInfo> lista = BBDD.Instance.SelectApps(true).Concat(BBDD.Instance.SelectApps(false))
                        .Where(app => webs == TIPO_WEB.Equals(app.type, StringComparison.OrdinalIgnoreCase)).ToList();
                    Process[] procesos = Process.GetProcesses();
                    if (webs) procesos = procesos.Where(p => NAVEGADORES.Contains(p.ProcessName.ToLower())).ToArray();

                    HashSet<string> ahora = new HashSet<string>();
                    foreach (ApplicationInfo app in lista)
                    {
                        Process proceso = procesos.FirstOrDefault(p => Coincide(app, webs ? p.MainWindowTitle : p.ProcessName));
                        if (proceso == null) continue;
                        ahora.Add(app.processName);
                        if (!vistos.Contains(app.processName) && sigue()) Detectada(app, proceso, webs);
                    }
                    vistos = ahora;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
                Thread.Sleep(VIGILANCIA_MS);
            }
        }

        static bool Coincide(ApplicationInfo app, string nombre)
        {
            if (app.exact) return string.Equals(nombre, app.processName, StringComparison.OrdinalIgnoreCase);
            return nombre.IndexOf(app.processName, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Shows the app's picture (imageName, beside the executable under images\ unless it is a
        /// full path), else the icon of its process, which is saved for the statistics.
        /// </summary>
        void Detectada(ApplicationInfo app, Process proceso, bool web)
        {
            if (web)
                BBDD.Instance.RegisterWebDetected(app.processName);
            else
                BBDD.Instance.RegisterAppDetected(app.processName);

            if (!string.IsNullOrEmpty(app.imageName))
            {
                CargarImagen(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "images", app.imageName));
                return;
            }
            Bitmap icono = null;
            try
            {
                string exe = IconTools.GetExecutablePath(proceso);
                icono = IconTools.GetIconForFile(exe, ShellIconSize.LargeIcon) ?? IconTools.GetModernAppLogo(exe);
            }
            catch (Exception ex)
            {
                Console.WriteLine(app.processName + ": " + ex.Message);
            }
            if (icono == null) return;
            IconTools.SaveIconWithProcessName(icono, app.processName, carpetaBBDD + Path.DirectorySeparatorChar);
            CargarImagen(icono);
        }

        /// <summary>
        /// Stores one response in tbRespuesta.
        /// </summary>
        public void SaveStudentResponse(TypeStat type, Response response, Asignatura subject, bool examMode, string student, string school)
        {
            BBDD.Instance.InsertRespuesta(response, subject.ToString(), examMode, student, school);
        }

        /// <summary>
        /// Runs trabajo on a thread of its own; a failure is written to the console and ends only
        /// that thread.
        /// </summary>
        static void EnSegundoPlano(Action trabajo)
        {
            Thread hilo = new Thread(() =>
            {
                try
                {
                    trabajo();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            });
            hilo.IsBackground = true;
            hilo.Start();
        }
    }
}
