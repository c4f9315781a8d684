using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using WcfServiceLibraryBackLED;
using Xunit;
using State = WcfServiceLibraryBackLED.ServiceHey.State;

namespace WcfServiceLibraryBackLED.Tests
{
    public class ServiceHeyTests
    {
        /// <summary>
        /// The first frame of "Hi": row 0 blank, 'H' in columns 0 to 4, 'i' in column 6.
        /// </summary>
        const string HI = "......../#...#.#./#...#.../#...#.#./#####.#./#...#.#./#...#.#./#...#.#.";
        internal const string DIAGONAL = "#......./.#....../..#...../...#..../....#.../.....#../......#./.......#";
        const string VACIO = "......../......../......../......../......../......../......../........";

        [Theory]
        [InlineData("red", 0xFF0000)]
        // A colour that can't be read is the default white.
        [InlineData("zz", 0xFFFFFF)]
        public void CargarTexto_scrolls_the_text_through_and_ends_finished(string color, int rgb)
        {
            using (Panel panel = new Panel())
            {
                // Arguments: one pass, no initial margin, left-to-right, speed 100.
                Assert.Equal(State.Playing, panel.Servicio.CargarTexto("Hi", color, 1, false, false, 100));
                List<BackLEDEventArgs> frames = panel.Hasta(State.finished);

                Assert.Equal(HI, Panel.Filas(frames[0].frame));
                // Pixel (0,1) is lit in HI. FromArgb(255, …) adds the full alpha that the bare RGB
                // int lacks.
                Assert.Equal(Color.FromArgb(255, Color.FromArgb(rgb)).ToArgb(), frames[0].frame.GetPixel(0, 1).ToArgb());
                // "Hi" is 7 columns wide and scrolls out of the 8 columns: 8 steps.
                Assert.Equal(8, frames.Count(f => f.stateMarquesina == State.Playing));
                Assert.Equal(VACIO, Panel.Filas(frames.Last().frame));
            }
        }

        [Theory]
        [InlineData(false, "......../.......#/.......#/.......#/.......#/.......#/.......#/.......#")]
        [InlineData(true, "......../#......./#......./#......./#......./#......./#......./#.......")]
        public void The_initial_margin_brings_the_text_in_from_the_edge_it_reads_from(bool arabe, string segundo)
        {
            using (Panel panel = new Panel())
            {
                panel.Servicio.CargarTexto("Hi", "red", 1, true, arabe, 100);
                List<BackLEDEventArgs> frames = panel.Hasta(State.finished);

                Assert.Equal(VACIO, Panel.Filas(frames[0].frame));
                // With the margin, the first frame is blank. In the second, the left edge of 'H'
                // enters at column 7, or at column 0 when reading right to left.
                Assert.Equal(segundo, Panel.Filas(frames[1].frame));
            }
        }

        [Fact]
        public void CargarTextoConAlgoritmo_colours_by_the_text_and_scrolls_until_stopped()
        {
            using (Panel panel = new Panel())
            {
                // As the client calls it: endless passes, initial margin, default speed.
                panel.Servicio.CargarTextoConAlgoritmo("a", 0, true, false, -1);
                // All 16 frames still Playing shows that 0 passes does not stop.
                List<BackLEDEventArgs> frames = Enumerable.Range(0, 16).Select(i => panel.Siguiente()).ToList();

                Assert.All(frames, f => Assert.Equal(State.Playing, f.stateMarquesina));
                // 'a' is 97, and 97 mod 15 = 7: the dark blue of the table.
                Assert.Equal(Color.FromArgb(0, 0, 32).ToArgb(), frames[1].frame.GetPixel(7, 6).ToArgb());

                // Stopping yields exactly one finished frame and then silence.
                Assert.Equal(State.finished, panel.Servicio.PararAnimacion());
                Assert.Equal(State.finished, panel.Siguiente().stateMarquesina);
                Assert.True(panel.Callado(300));
            }
        }

        [Fact]
        public void CargarImagen_shows_the_picture_and_ends_a_running_text()
        {
            using (Panel panel = new Panel())
            {
                // Zero passes keeps the text running until something else replaces it.
                panel.Servicio.CargarTexto("Hola", "red", 0, false, false, 1);
                Assert.Equal(State.Playing, panel.Siguiente().stateMarquesina);

                panel.Servicio.CargarImagen(Panel.Imagen((x, y) => x == y, Color.Red));

                BackLEDEventArgs fin = panel.Siguiente();
                while (fin.stateMarquesina == State.Playing) fin = panel.Siguiente();
                Assert.Equal(State.finished, fin.stateMarquesina);
                BackLEDEventArgs imagen = panel.Siguiente();
                Assert.Equal(State.None, imagen.stateMarquesina);
                Assert.Equal(DIAGONAL, Panel.Filas(imagen.frame));
                Assert.True(panel.Callado(300));
            }
        }

        [Fact]
        public void CargarImagen_of_a_missing_or_broken_file_shows_nothing()
        {
            using (Panel panel = new Panel())
            {
                panel.Servicio.CargarImagen(Path.Combine(Path.GetTempPath(), "no-such-picture.bmp"));
                // The byte-array form is checked as well; three bytes are no picture.
                panel.Servicio.CargarImagen(new byte[] { 1, 2, 3 });
                Assert.True(panel.Callado(200));
            }
        }

        [Fact]
        public void CargarImagenDislike_shows_the_picture_upside_down()
        {
            using (Panel panel = new Panel())
            {
                panel.Servicio.CargarImagenDislike(Panel.Imagen((x, y) => y == 0, Color.Green));
                // A line on row 0 shows on row 7.
                Assert.Equal("......../......../......../......../......../......../......../########", Panel.Filas(panel.Siguiente().frame));
            }
        }

        [Fact]
        public void CargarColor_fills_the_panel_and_VaciarBackLED_empties_it()
        {
            using (Panel panel = new Panel())
            {
                panel.Servicio.CargarColor(Color.Blue);
                Bitmap lleno = panel.Siguiente().frame;
                Assert.Equal(Color.Blue.ToArgb(), lleno.GetPixel(3, 5).ToArgb());
                Assert.DoesNotContain('.', Panel.Filas(lleno));

                panel.Servicio.VaciarBackLED();
                Assert.Equal(VACIO, Panel.Filas(panel.Siguiente().frame));
            }
        }

        [Fact]
        public void ModoReloj_scrolls_the_time_until_switched_off()
        {
            using (Panel panel = new Panel())
            using (Panel texto = new Panel())
            {
                // The expected frames come from scrolling the current HH:mm on a second Panel,
                // with the same settings the clock is expected to use.
                texto.Servicio.CargarTexto(DateTime.Now.ToString("HH:mm"), "white", 1, true, false, 100);
                List<string> hora = texto.Hasta(State.finished).Where(f => f.stateMarquesina == State.Playing).Select(f => Panel.Filas(f.frame)).ToList();

                Assert.True(panel.Servicio.ModoReloj(true));
                Assert.True(panel.Servicio.getEstadoReloj());
                List<string> reloj = hora.Select(f => Panel.Filas(panel.Siguiente().frame)).ToList();
                Assert.Equal(hora, reloj);

                Assert.False(panel.Servicio.ModoReloj(false));
                Assert.False(panel.Servicio.getEstadoReloj());
                // Drains until 300 ms pass with no frame, so frames already queued do not count as
                // the clock still running.
                while (!panel.Callado(300)) { }
            }
        }

        [Fact]
        public void CargarAnimacion_plays_the_gif_frames_and_pauses()
        {
            using (Panel panel = new Panel())
            {
                panel.Servicio.CargarAnimacion(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "halves.gif"));
                string izquierda = "####..../####..../####..../####..../####..../####..../####..../####....";
                string derecha = "....####/....####/....####/....####/....####/....####/....####/....####";
                // The third frame repeats the first, so the gif loops.
                Assert.Equal(new[] { izquierda, derecha, izquierda }, Enumerable.Range(0, 3).Select(i => Panel.Filas(panel.Siguiente().frame)));

                Assert.Equal(State.Paused, panel.Servicio.PausarAnimacion());
                // The first wait discards a frame that may already be on its way. Only the second
                // asserts silence.
                panel.Callado(300);
                Assert.True(panel.Callado(500));
                Assert.Equal(State.Playing, panel.Servicio.PlayAnimacion());
                panel.Siguiente();
            }
        }

        [Fact]
        public void CargarDirectorioImagenes_shows_each_picture_in_turn()
        {
            using (Panel panel = new Panel())
            {
                string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
                Directory.CreateDirectory(dir);
                File.Move(Panel.Imagen((x, y) => x == y, Color.Red), Path.Combine(dir, "1.bmp"));
                File.Move(Panel.Imagen((x, y) => true, Color.Red), Path.Combine(dir, "2.bmp"));
                // The text file is skipped. The third frame shows the list starting over at 1.bmp.
                File.WriteAllText(Path.Combine(dir, "3.txt"), "not a picture");

                panel.Servicio.CargarDirectorioImagenes(dir);
                Assert.Equal(DIAGONAL, Panel.Filas(panel.Siguiente().frame));
                Assert.DoesNotContain('.', Panel.Filas(panel.Siguiente().frame));
                Assert.Equal(DIAGONAL, Panel.Filas(panel.Siguiente().frame));
            }
        }

        [Fact]
        public void CargarImagenGiratoria_turns_the_picture_a_quarter_at_a_time()
        {
            using (Panel panel = new Panel())
            {
                panel.Servicio.CargarImagenGiratoria(Panel.Imagen((x, y) => x == 0 && y == 0, Color.Red), 1);
                List<Bitmap> frames = Enumerable.Range(0, 4).Select(i => panel.Siguiente().frame).ToList();

                Assert.Equal(new[] { Color.Red, Color.Red, Color.Red, Color.Red }.Select(c => c.ToArgb()),
                    new[] { frames[0].GetPixel(0, 0), frames[1].GetPixel(7, 0), frames[2].GetPixel(7, 7), frames[3].GetPixel(0, 7) }.Select(c => c.ToArgb()));
                Assert.True(panel.Callado(500));
            }
        }

        [Fact]
        public void The_LED_font_draws_accents_above_the_letter_and_a_box_for_unknown_characters()
        {
            List<byte> a = Abecedario.Columnas("a");
            List<byte> aAguda = Abecedario.Columnas("á");
            Assert.Equal(a.Count, aAguda.Count);
            // The accent adds one pixel, bit 1 (value 2) of the fourth column, and leaves the
            // width unchanged.
            Assert.Equal(new byte[] { 0, 0, 0, 1 << 1, 0 }, aAguda.Zip(a, (con, sin) => (byte)(con ^ sin)));

            // A character with no glyph draws the same as the replacement character U+FFFD.
            Assert.Equal(Abecedario.Columnas("\uFFFD"), Abecedario.Columnas("\u4E00"));
            Assert.NotEqual(Abecedario.Columnas("N"), Abecedario.Columnas("Ñ"));
        }

        [Fact]
        public async Task The_HTTP_host_answers_GETs_with_CORS_headers_and_shows_the_frames()
        {
            using (Panel panel = new Panel())
            using (HttpClient cliente = new HttpClient())
            {
                string direccion = panel.Hospedar();
                // The HTTP query names the parameters; those left out take the service's defaults.
                HttpResponseMessage respuesta = await cliente.GetAsync(direccion + "CargarTexto?texto=Hi&color=red&vueltas=1&velocidad=100");
                Assert.Contains("Playing", await respuesta.Content.ReadAsStringAsync());
                Assert.Equal("*", respuesta.Headers.GetValues("Access-Control-Allow-Origin").Single());
                Assert.Equal(HI, Panel.Filas(panel.Siguiente().frame));
                panel.Hasta(State.finished);

                await cliente.GetAsync(direccion + "VaciarBackLED");
                Assert.Equal(VACIO, Panel.Filas(panel.Siguiente().frame));
            }
        }
    }
}
