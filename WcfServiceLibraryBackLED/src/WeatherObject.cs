/*
 * Turns a numeric weather condition code into the path of a matching bitmap in an
 * images\gallery\weather folder beside the running executable, next to plain fields for
 * temperature, text and a validity flag. The code setter is the only writer of the image path:
 * each assignment stores the code and immediately reruns the lookup, so image always follows the
 * most recent assignment. A new instance reports code -1 and an empty image until code is first
 * set.
 */
using System.Windows.Forms;
using System.IO;

namespace WcfServiceLibraryBackLED
{
    public class WeatherObject
    {
        public bool weatherValid = false;
        /// <summary>
        /// The initial -1 bypasses the setter, so no lookup runs and image stays empty until code
        /// is assigned.
        /// </summary>
        private int _code = -1;
        public int temp = -1;
        public string text = "";
        private string _image = "";

        /// <summary>
        /// No setter: callers can only change the path indirectly by assigning code.
        /// </summary>
        public string image
        {
            get { return _image; }
        }
        public int code {
            get { return _code; }
            // Reassigning the same value still reruns the lookup, rebuilding the path from the
            // current executable location.
            set{
                _code = value;
                GetWeatherImagePath();
            }
        }

        private void GetWeatherImagePath()
        {
            // The leading backslash is needed because GetDirectoryName returns the folder without
            // a trailing separator; in a WCF library, ExecutablePath is the hosting process's
            // executable.
            string dir = @"\images\gallery\weather\";
            // Codes fall into eight named groups; for example, 44 shares the cloudy image with 26
            // to 30, and 36 alone selects the heat image.
            switch(_code){
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                case 37:
                case 38:
                case 39:
                case 45:
                case 47:                                        //tormentas
                    _image = Path.GetDirectoryName(Application.ExecutablePath) + dir + "estado_clima-tormenta.bmp";
                    break;

                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                case 13:
                case 14:
                case 15:
                case 16:
                case 18:
                case 41:
                case 42:
                case 43:
                case 46:                                        //nieve
                    _image = Path.GetDirectoryName(Application.ExecutablePath) + dir + "estado_clima-nieve.bmp";
                    break;

                case 11:
                case 12:
                case 17:
                case 35:
                case 40:                                        //lluvia
                    _image = Path.GetDirectoryName(Application.ExecutablePath) + dir + "estado_clima-lluvia.bmp";
                    break;

                case 19:
                case 20:
                case 21:
                case 22:                                        //Niebla
                    _image = Path.GetDirectoryName(Application.ExecutablePath) + dir + "estado_clima-niebla.bmp";
                    break;

                case 23:
                case 24:
                case 25:                                        //Frio - Viento
                    _image = Path.GetDirectoryName(Application.ExecutablePath) + dir + "estado_clima-temperatura-frio.bmp";
                    break;

                case 29:
                case 30:
                case 26:
                case 27:
                case 28:
                case 44:                                        // Nublado
                    _image = Path.GetDirectoryName(Application.ExecutablePath) + dir + "estado_clima-nublado.bmp";
                    break;

                case 31:
                case 32:
                case 33:
                case 34:                                        // Despejado
                    _image = Path.GetDirectoryName(Application.ExecutablePath) + dir + "estado_clima-soleado.bmp";
                    break;

                case 36:                                        // Calor
                    _image = Path.GetDirectoryName(Application.ExecutablePath) + dir + "estado_clima-temperatura-calor.bmp";
                    break;

                // Any code not listed above, such as -1 or 48, gets the generic estado_clima.bmp.
                case 3200:
                default:
                    _image = Path.GetDirectoryName(Application.ExecutablePath) + dir + "estado_clima.bmp";
                    break;

            }
        }
    }
}
