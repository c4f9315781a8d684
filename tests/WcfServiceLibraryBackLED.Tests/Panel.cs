using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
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

        static Panel()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Raiz(), "stubs", "registry"));
        }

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
            Servicio.PararAnimacion();
        }
    }
}
