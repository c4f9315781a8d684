using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using HidSharp;

namespace WcfServiceLibraryBackLED
{
    /// <summary>
    /// Drives the LED panel on the back of the tablet. Every display job replaces the one that
    /// runs; scrolling text, animations, slideshows and the clock run on a thread of their own.
    /// Each frame goes to the panel (rotated to the tablet's position) when one is attached, and
    /// is raised unrotated through CallAlert.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public partial class ServiceHey : IServiceHey
    {
        #region Enums

        /// <summary>
        /// State of what runs on the panel: Playing and Paused while text or an animation runs,
        /// finished once a text has ended, None for frames that are not about text.
        /// </summary>
        public enum State
        {
            None,
            Manual,
            Playing,
            Paused,
            finished
        }

        /// <summary>
        /// One value per answer or event; the other names of the same answer are aliases of it,
        /// so that what one file stores another reads back.
        /// </summary>
        public enum Response
        {
            Esperando = 0, EMPTY = Esperando, Ready = Esperando, NO_RESPONSE = Esperando,
            Letter_a = 1, A = Letter_a,
            Letter_b = 2, B = Letter_b,
            Letter_c = 3, C = Letter_c,
            Letter_d = 4, D = Letter_d,
            Letter_e = 5, E = Letter_e,
            Letter_Yes = 6, Yes = Letter_Yes, YES = Letter_Yes,
            Letter_No = 7, No = Letter_No, NO = Letter_No,
            SemaphoreOn = 8, RED = SemaphoreOn, Stop = SemaphoreOn,
            SemaphoreWait = 9, AMBER = SemaphoreWait, Question = SemaphoreWait,
            Semaphore_Green = 10, GREEN = Semaphore_Green, Tick = Semaphore_Green,
            Share = 11, SHARE = Share, OnlyTeacher = Share,
            Letter_0 = 20, NUM_0 = Letter_0, one0 = Letter_0,
            Letter_1 = 21, NUM_1 = Letter_1, one1 = Letter_1,
            Letter_2 = 22, NUM_2 = Letter_2, one2 = Letter_2,
            Letter_3 = 23, NUM_3 = Letter_3, one3 = Letter_3,
            Letter_4 = 24, NUM_4 = Letter_4, one4 = Letter_4,
            Letter_5 = 25, NUM_5 = Letter_5, one5 = Letter_5,
            Letter_6 = 26, NUM_6 = Letter_6, one6 = Letter_6,
            Letter_7 = 27, NUM_7 = Letter_7, one7 = Letter_7,
            Letter_8 = 28, NUM_8 = Letter_8, one8 = Letter_8,
            Letter_9 = 29, NUM_9 = Letter_9, one9 = Letter_9,
            Letter_10 = 30, NUM_10 = Letter_10, one10 = Letter_10,
            Emoji_Happy = 40, Alegre = Emoji_Happy, DS1 = Emoji_Happy,
            Emoji_Smile = 41, Contento = Emoji_Smile, DS2 = Emoji_Smile,
            Emoji_Neutral = 42, Neutro = Emoji_Neutral, DS3 = Emoji_Neutral,
            Emoji_Wow = 43, Sorpresa = Emoji_Wow, DS4 = Emoji_Wow,
            Emoji_Ugh = 44, Asco = Emoji_Ugh, DS6 = Emoji_Ugh,
            Emoji_Sad = 45, Triste = Emoji_Sad, DS7 = Emoji_Sad,
            procedure_6 = 50, Manita = procedure_6, inRow = procedure_6,
            procedure_7 = 51,
            procedure_8 = 52,
            ProcedureCompleted = 53, FreeText = ProcedureCompleted,
            semaforo = 60, tl_semaforo = semaforo,
            abcd = 61, tl_abcd = abcd,
            yes_no = 62, tl_yes_no = yes_no,
            textoLibre = 63, tl_test = textoLibre,
            valoration = 64,
            emoji = 65, emotionsValoration = emoji,
            Exit = 70,
            SuccessfulService = 80,
            CompletedDay = 81,
            ValidService = 82,
            ValidMonday = 83,
            ValidTuesday = 84,
            ValidWednesday = 85,
            ValidThursday = 86,
            ValidFriday = 87,
            ValidSaturday = 88,
            ValidSunday = 89,
            CompletedSession = 90,
            CompletedWeek = 91,
            CompletameSemana = 92,
            ProperUsage = 93,
            GoodWork = 94,
            VeryGoodWork = 95,
            GreatWork = 96,
            ExcellentWork = 97,
            ExcellentWorkWithFriends = 98
        }

        /// <summary>
        /// Event types of tbEventos, with the names the client and the library give them.
        /// </summary>
        public enum TypeStat
        {
            initHey = 0, AlexiaIn = initHey,
            endHey = 1, AlexiaOut = endHey,
            appDetector = 2, AppDetected = appDetector, EXE = appDetector,
            webDetector = 3, WebDetected = webDetector, WEB = webDetector,
            initDetectApp = 4, StartAppDetectorMenu = initDetectApp,
            endDetectApp = 5, StopAppDetectorMenu = endDetectApp,
            StartdWebDetectorMenu = 6,
            StopWebDetectorMenu = 7,
            ZENLEVO = 8,
            Background = 9
        }

        public enum Asignatura
        {
        }

        #endregion

        #region Variables

        /// <summary>
        /// USB ids of the LED panel.
        /// </summary>
        public const int VENDOR_ID = 0x1209;
        public const int PRODUCT_ID = 0xB1ED;

        /// <summary>
        /// Milliseconds a text column stays at speed 1; higher speeds divide it.
        /// </summary>
        const int PASO_MS = 100;
        const int VELOCIDAD_DEFECTO = 1;
        const int GIRO_MS = 250;
        const int DIAPOSITIVA_MS = 1000;
        const string COLOR_DEFECTO = "white";

        public event EventHandler<BackLEDEventArgs> CallAlert;

        readonly object dispositivo = new object();
        readonly object animacion = new object();
        readonly ManualResetEvent enMarcha = new ManualResetEvent(true);
        HidStream stream;
        DeviceInfo.PositionHey posicion;
        Bitmap ultimoFrame = new Bitmap(Abecedario.SIZE_LED, Abecedario.SIZE_LED);
        // Every new job bumps it; a running job stops as soon as it is no longer its own.
        int generacion;
        bool textoEnCurso;
        bool reloj;
        State estado = State.None;

        #endregion

        public ServiceHey()
        {
            posicion = DeviceInfo.getInitialPositionHey();
            BBDD.Instance.setConnectionString(Path.Combine(carpetaBBDD, "heybbdd.sqlite"));
            Conectar();
        }

        #region Panel

        public bool Conectar()
        {
            lock (dispositivo)
            {
                if (stream != null) return true;
                HidDevice panel = DeviceList.Local.GetHidDeviceOrNull(VENDOR_ID, PRODUCT_ID);
                return panel != null && panel.TryOpen(out stream);
            }
        }

        public bool escrituraPermitida()
        {
            lock (dispositivo) return stream != null;
        }

        /// <summary>
        /// Turns the panel by pasos 90-degree steps, clockwise, from where it is.
        /// </summary>
        public void ChangePositionHey(int pasos)
        {
            lock (dispositivo) posicion = (DeviceInfo.PositionHey)((((int)posicion + pasos) % 4 + 4) % 4);
        }

        /// <summary>
        /// Sends the frame to the panel and raises it. A failed write means the panel is gone.
        /// </summary>
        void Mostrar(Bitmap frame, State stateMarquesina)
        {
            lock (dispositivo)
            {
                ultimoFrame = frame;
                if (stream != null)
                {
                    try
                    {
                        Enviar(Rotar(frame, posicion));
                    }
                    catch (IOException)
                    {
                        stream.Dispose();
                        stream = null;
                    }
                }
                CallAlert?.Invoke(this, new BackLEDEventArgs(stateMarquesina, new Bitmap(frame)));
            }
        }

        /// <summary>
        /// The frame goes as its RGB bytes, row by row, in as many reports as it takes; each report
        /// holds the report id 0, its own index and then the bytes.
        /// </summary>
        void Enviar(Bitmap frame)
        {
            List<byte> rgb = new List<byte>();
            for (int y = 0; y < frame.Height; y++)
                for (int x = 0; x < frame.Width; x++)
                {
                    Color pixel = frame.GetPixel(x, y);
                    rgb.AddRange(new[] { pixel.R, pixel.G, pixel.B });
                }
            int longitud = stream.Device.GetMaxOutputReportLength();
            for (int i = 0, trozo = 0; i < rgb.Count; i += longitud - 2, trozo++)
            {
                byte[] report = new byte[longitud];
                report[1] = (byte)trozo;
                rgb.Skip(i).Take(longitud - 2).ToArray().CopyTo(report, 2);
                stream.Write(report);
            }
        }

        /// <summary>
        /// Turns the frame the way the tablet sits, as the client's preview does.
        /// </summary>
        static Bitmap Rotar(Bitmap frame, DeviceInfo.PositionHey posicion)
        {
            int s = Abecedario.SIZE_LED;
            Bitmap girado = new Bitmap(s, s);
            for (int v = 0; v < s; v++)
                for (int h = 0; h < s; h++)
                {
                    switch (posicion)
                    {
                        case DeviceInfo.PositionHey.DG_90: girado.SetPixel(h, v, frame.GetPixel(v, s - 1 - h)); break;
                        case DeviceInfo.PositionHey.DG_180: girado.SetPixel(h, v, frame.GetPixel(s - 1 - h, s - 1 - v)); break;
                        case DeviceInfo.PositionHey.DG_270: girado.SetPixel(h, v, frame.GetPixel(s - 1 - v, h)); break;
                        default: girado.SetPixel(h, v, frame.GetPixel(h, v)); break;
                    }
                }
            return girado;
        }

        #endregion

        #region Trabajos

        /// <summary>
        /// Stops what runs. A text that was running ends with a finished alert.
        /// </summary>
        void Detener()
        {
            lock (animacion)
            {
                generacion++;
                reloj = false;
                enMarcha.Set();
                estado = State.None;
                if (textoEnCurso)
                {
                    textoEnCurso = false;
                    Mostrar(ultimoFrame, State.finished);
                }
            }
        }

        /// <summary>
        /// Stops what runs and shows one still frame.
        /// </summary>
        void MostrarFijo(Bitmap frame)
        {
            lock (animacion)
            {
                Detener();
                Mostrar(frame, State.None);
            }
        }

        /// <summary>
        /// Replaces what runs with frames that each pass asks for, shown espera ms each, for
        /// vueltas passes (0 or less: until stopped or replaced).
        /// </summary>
        void Animar(Func<List<Bitmap>> pasada, int espera, int vueltas, bool esTexto, bool esReloj = false)
        {
            int propia;
            lock (animacion)
            {
                Detener();
                propia = generacion;
                textoEnCurso = esTexto;
                reloj = esReloj;
                estado = State.Playing;
            }
            State alerta = esTexto ? State.Playing : State.None;
            EnSegundoPlano(() =>
            {
                for (int vuelta = 0; vueltas <= 0 || vuelta < vueltas; vuelta++)
                    foreach (Bitmap frame in pasada())
                    {
                        enMarcha.WaitOne();
                        lock (animacion)
                        {
                            if (propia != generacion) return;
                            Mostrar(frame, alerta);
                        }
                        Thread.Sleep(espera);
                    }
                lock (animacion)
                    if (propia == generacion) Detener();
            });
        }

        State Pausar()
        {
            lock (animacion)
            {
                if (estado != State.Playing) return estado;
                enMarcha.Reset();
                return estado = State.Paused;
            }
        }

        public State PlayAnimacion()
        {
            lock (animacion)
            {
                if (estado != State.Paused) return estado;
                enMarcha.Set();
                return estado = State.Playing;
            }
        }

        public State PararTexto()
        {
            Detener();
            return State.finished;
        }

        public State PausarTexto()
        {
            return Pausar();
        }

        public State PararAnimacion()
        {
            Detener();
            return State.finished;
        }

        public State PausarAnimacion()
        {
            return Pausar();
        }

        public void VaciarBackLED()
        {
            CargarColor(Color.Black);
        }

        #endregion

        #region Texto

        public State CargarTextoBasico(string texto)
        {
            return CargarTexto(texto, COLOR_DEFECTO);
        }

        /// <summary>
        /// Scrolls the text in the LED font; color is an HTML colour, a name or hex digits with or
        /// without '#'.
        /// </summary>
        public State CargarTexto(string texto, string color, int vueltas = 1, bool conMargenInicial = false, bool arabe = false, int velocidad = 1)
        {
            return Marquesina(texto, LeerColor(color), vueltas, conMargenInicial, arabe, velocidad);
        }

        /// <summary>
        /// CargarTexto with the colour worked out from the text itself.
        /// </summary>
        public State CargarTextoConAlgoritmo(string texto, int vueltas, bool conMargenInicial, bool arabe, int velocidad)
        {
            return Marquesina(texto, ColorDeTexto(texto ?? ""), vueltas, conMargenInicial, arabe, velocidad);
        }

        State Marquesina(string texto, Color color, int vueltas, bool conMargenInicial, bool arabe, int velocidad)
        {
            List<Bitmap> frames = FramesTexto(texto ?? "", color, conMargenInicial, arabe);
            Animar(() => frames, PASO_MS / (velocidad > 0 ? velocidad : VELOCIDAD_DEFECTO), vueltas, true);
            return State.Playing;
        }

        /// <summary>
        /// One frame per column step. The text always scrolls out of the panel; with the margin
        /// it also comes in from the edge. Right to left text comes in from the left.
        /// </summary>
        static List<Bitmap> FramesTexto(string texto, Color color, bool conMargenInicial, bool arabe)
        {
            List<byte> columnas = Abecedario.Columnas(arabe ? new string(texto.Reverse().ToArray()) : texto);
            byte[] margen = new byte[Abecedario.SIZE_LED];
            if (conMargenInicial) columnas.InsertRange(arabe ? columnas.Count : 0, margen);
            columnas.InsertRange(arabe ? 0 : columnas.Count, margen);

            List<Bitmap> frames = new List<Bitmap>();
            int pasos = columnas.Count - Abecedario.SIZE_LED;
            for (int i = 0; i <= pasos; i++)
            {
                int inicio = arabe ? pasos - i : i;
                Bitmap frame = Lienzo(Color.Black);
                for (int x = 0; x < Abecedario.SIZE_LED; x++)
                    for (int y = 0; y < Abecedario.SIZE_LED; y++)
                        if ((columnas[inicio + x] >> y & 1) == 1) frame.SetPixel(x, y, color);
                frames.Add(frame);
            }
            return frames;
        }

        static Color LeerColor(string color)
        {
            if (string.IsNullOrEmpty(color)) color = COLOR_DEFECTO;
            try
            {
                return ColorTranslator.FromHtml(color);
            }
            catch (Exception)
            {
                try
                {
                    return ColorTranslator.FromHtml("#" + color);
                }
                catch (Exception)
                {
                    return ColorTranslator.FromHtml(COLOR_DEFECTO);
                }
            }
        }

        /// <summary>
        /// Sum of the ASCII codes, each times 10 to the power of its distance from the end,
        /// modulo 15, into the client's 15-colour table.
        /// </summary>
        static Color ColorDeTexto(string texto)
        {
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes(texto);
            long suma = 0;
            for (int i = 0; i < bytes.Length; i++)
                suma += (long)(bytes[i] * Math.Pow(10, bytes.Length - i - 1));
            int[] tabla =
            {
                0x200000, 0xFF0000, 0xFF00FF, 0x002020, 0x002000, 0x00FF00, 0x00FFFF, 0x000020,
                0x200020, 0x0000FF, 0x404040, 0x202020, 0x202000, 0xFFFF00, 0xFFFFFF
            };
            return Color.FromArgb(255, Color.FromArgb(tabla[(int)(Math.Abs(suma) % 15)]));
        }

        #endregion

        #region Imagenes

        public void CargarColor(Color color)
        {
            MostrarFijo(Lienzo(color));
        }

        public void CargarImagen(string filePath)
        {
            Bitmap imagen = Leer(filePath);
            if (imagen != null) CargarImagen(imagen);
        }

        public void CargarImagen(byte[] bytesImagen)
        {
            try
            {
                CargarImagen(new Bitmap(new MemoryStream(bytesImagen)));
            }
            catch (ArgumentException ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public void CargarImagen(Bitmap image)
        {
            MostrarFijo(Escalar(image));
        }

        /// <summary>
        /// The picture upside down: a thumb up becomes a thumb down.
        /// </summary>
        public void CargarImagenDislike(string filePath)
        {
            Bitmap imagen = Leer(filePath);
            if (imagen != null) CargarImagenDislike(imagen);
        }

        public void CargarImagenDislike(Bitmap image)
        {
            Bitmap imagen = Escalar(image);
            Bitmap frame = new Bitmap(Abecedario.SIZE_LED, Abecedario.SIZE_LED);
            for (int y = 0; y < Abecedario.SIZE_LED; y++)
                for (int x = 0; x < Abecedario.SIZE_LED; x++)
                    frame.SetPixel(x, Abecedario.SIZE_LED - 1 - y, imagen.GetPixel(x, y));
            MostrarFijo(frame);
        }

        /// <summary>
        /// The frames of an animated GIF, at the delay of its first frame, until stopped.
        /// </summary>
        public void CargarAnimacion(string filePath)
        {
            Bitmap gif = Leer(filePath);
            if (gif == null) return;
            List<Bitmap> frames = new List<Bitmap>();
            // GDI+ lists a GIF's frames under Time, libgdiplus under Page: take the one it lists.
            FrameDimension dimension = new FrameDimension(gif.FrameDimensionsList[0]);
            int cuantos = gif.GetFrameCount(dimension);
            for (int i = 0; i < cuantos; i++)
            {
                gif.SelectActiveFrame(dimension, i);
                frames.Add(Escalar(gif));
            }
            int espera = PASO_MS;
            if (gif.PropertyIdList.Contains(0x5100))
            {
                int centesimas = BitConverter.ToInt32(gif.GetPropertyItem(0x5100).Value, 0);
                if (centesimas > 0) espera = centesimas * 10;
            }
            Animar(() => frames, espera, 0, false);
        }

        /// <summary>
        /// The pictures of a folder in name order, one a second, until stopped.
        /// </summary>
        public void CargarDirectorioImagenes(string pathDirectorio)
        {
            if (!Directory.Exists(pathDirectorio)) return;
            List<Bitmap> frames = Directory.GetFiles(pathDirectorio).OrderBy(f => f)
                .Select(Leer).Where(b => b != null).Select(Escalar).ToList();
            if (frames.Count > 0) Animar(() => frames, DIAPOSITIVA_MS, 0, false);
        }

        /// <summary>
        /// The picture turning a quarter at a time, for vueltas full turns (0: until stopped).
        /// </summary>
        public void CargarImagenGiratoria(string filePath, int vueltas = 0)
        {
            Bitmap imagen = Leer(filePath);
            if (imagen == null) return;
            Bitmap frame = Escalar(imagen);
            List<Bitmap> frames = Enumerable.Range(0, 4).Select(i => Rotar(frame, (DeviceInfo.PositionHey)i)).ToList();
            Animar(() => frames, GIRO_MS, vueltas, false);
        }

        static Bitmap Leer(string filePath)
        {
            try
            {
                return new Bitmap(filePath);
            }
            catch (Exception ex)
            {
                Console.WriteLine(filePath + ": " + ex.Message);
                return null;
            }
        }

        static Bitmap Escalar(Image imagen)
        {
            return new Bitmap(imagen, Abecedario.SIZE_LED, Abecedario.SIZE_LED);
        }

        static Bitmap Lienzo(Color color)
        {
            Bitmap frame = new Bitmap(Abecedario.SIZE_LED, Abecedario.SIZE_LED);
            using (Graphics g = Graphics.FromImage(frame)) g.Clear(color);
            return frame;
        }

        #endregion

        #region Reloj

        /// <summary>
        /// On: the time scrolls by again and again, read anew each pass, until switched off or
        /// replaced. Returns whether the clock is on.
        /// </summary>
        public bool ModoReloj(bool estado)
        {
            if (estado)
                Animar(FramesHora, PASO_MS, 0, false, true);
            else if (getEstadoReloj())
                Detener();
            return getEstadoReloj();
        }

        /// <summary>
        /// Shows the time once, without switching the clock on. Returns whether the panel takes
        /// writes.
        /// </summary>
        public bool ModoRelojTest()
        {
            Animar(FramesHora, PASO_MS, 1, false);
            return escrituraPermitida();
        }

        public bool getEstadoReloj()
        {
            lock (animacion) return reloj;
        }

        static List<Bitmap> FramesHora()
        {
            return FramesTexto(DateTime.Now.ToString("HH:mm"), LeerColor(COLOR_DEFECTO), true, false);
        }

        #endregion
    }
}
