using System;
using System.Text;
using System.Windows.Media;

namespace NorneTo.Helpers
{
    /// <summary>
    /// Maps a text to one of 15 fixed colors, and the same text always gives the same color. A null
    /// text throws from Encoding.ASCII.GetBytes. An empty text sums to 0 and gets case 0.
    /// Characters outside ASCII are encoded as '?' (63).
    /// </summary>
    class StringColorAlgorithm //colorAlgorithm
    {
        //La fuente, que quiero cifrar. Pensado especialmente para cifrar Strings muy cortos.
        static public Color GetColor(string texto)
        {
            //Variable en la que retornaré un valor de color final
            Color color;
            // Must equal the number of cases in SwitchColor, which covers 0 to 14.
            int mod = 15;
            //Codificando cada carácter de la fuente separado con un "|"
            byte[] bytes = Encoding.ASCII.GetBytes(texto);
            string cifrar = "";
            long sumaCaracteresPorPos = 0;

            for (int i = 0; i < bytes.Length; i++)
            {
                //Guardo en cifrar la fuente cifrada
                cifrar += bytes[i];
                //Separador
                cifrar += "|";
                //Guardo el valor exponencial en número natural de cada posición de la fuente cifrada

                long variableSpace = (long)(bytes[i] * Math.Pow(10, (bytes.Length - i - 1)));
                // Each byte is weighted by a power of ten for its position, so character order
                // changes the result. For example, "ab" gives 97*10 + 98 = 1068, and 1068 % 15 =
                // 3.
                sumaCaracteresPorPos += variableSpace;
            }

            //Para que el número siempre quede en positivo, para funcionar con el algoritmo
            int colorvalue = (int)(Math.Abs(sumaCaracteresPorPos) % mod);

            color = SwitchColor(colorvalue);

            return color;
        }

        private static Color SwitchColor(int modColor)
        {
            // Black is only a fallback, since GetColor always passes a value from 0 to 14.
            Color color = Colors.Black;

            switch (modColor)
            {
                case 0:
                    color = System.Windows.Media.Color.FromRgb(32, 0, 0);
                    break;
                case 1:
                    color = System.Windows.Media.Color.FromRgb(255, 0, 0);
                    break;
                case 2:
                    color = System.Windows.Media.Color.FromRgb(255, 0, 255);
                    break;
                case 3:
                    color = System.Windows.Media.Color.FromRgb(0, 32, 32);
                    break;
                case 4:
                    color = System.Windows.Media.Color.FromRgb(0, 32, 0);
                    break;
                case 5:
                    color = System.Windows.Media.Color.FromRgb(0, 255, 0);
                    break;
                case 6:
                    color = System.Windows.Media.Color.FromRgb(0, 255, 255);
                    break;
                case 7:
                    color = System.Windows.Media.Color.FromRgb(0, 0, 32);
                    break;
                case 8:
                    color = System.Windows.Media.Color.FromRgb(32, 0, 32);
                    break;
                case 9:
                    color = System.Windows.Media.Color.FromRgb(0, 0, 255);
                    break;
                case 10:
                    color = System.Windows.Media.Color.FromRgb(64, 64, 64);
                    break;
                case 11:
                    color = System.Windows.Media.Color.FromRgb(32, 32, 32);
                    break;
                case 12:
                    color = System.Windows.Media.Color.FromRgb(32, 32, 0);
                    break;
                case 13:
                    color = System.Windows.Media.Color.FromRgb(255, 255, 0);
                    break;
                case 14:
                    color = System.Windows.Media.Color.FromRgb(255, 255, 255);
                    break;
            }
            return color;
        }
    }
}
