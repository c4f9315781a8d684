/*
 * Shows an image as a square grid of coloured cells on the p_backLedMatrix canvas. Once the canvas
 * loads, the cell size is taken from its width and the colour array is allocated. loadImage then
 * copies pixels into that array, rotated by a saved setting, and repaints by adding one rectangle
 * per cell. vaciar sets every cell to black.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Drawing;
using NorneTo.Properties;
namespace NorneTo.CustomControls
{
    /// <summary>
    /// Lógica de interacción para HeyPreview.xaml
    /// </summary>
    public partial class HeyPreview : UserControl
    {
        public static int MATRIX_BUTTONS_MARGIN = 2;
        private int MATRIX_SIZE = 8;

        private System.Windows.Media.Color[] matrizBotones;
        private bool cerrarFormulario = false;

        /// <summary>
        /// Default cell width in pixels, replaced by the canvas-derived size when the canvas loads.
        /// </summary>
        private int PIXEL_SIZE = 20;
        public HeyPreview()
        {
            InitializeComponent();
            // Side length of the grid; the colour array holds this value squared.
            MATRIX_SIZE = WcfServiceLibraryBackLED.Abecedario.SIZE_LED;
        }
                     

        private void createButtonMatrixGUI()
        {

            matrizBotones = new System.Windows.Media.Color[MATRIX_SIZE * MATRIX_SIZE];

            // Integer division: a 160-pixel-wide canvas with 8 cells per side gives 20-pixel
            // cells, and any remainder width is left over.
            PIXEL_SIZE = (int)p_backLedMatrix.ActualWidth / MATRIX_SIZE;                       


        }
        private void pintarLineas()
        {
            // Vertical lines are drawn at every multiple of PIXEL_SIZE from 0 up to the width,
            // then horizontal lines the same way up to the height.
            for(int i=0; i <= p_backLedMatrix.ActualWidth;i += PIXEL_SIZE)
            {
                Line myLine = new Line();
                myLine.Stroke = System.Windows.Media.Brushes.White;
                myLine.StrokeThickness = 2;

                myLine.X1 = i;
                myLine.Y1 = 0;
                myLine.X2 = i;
                myLine.Y2 = p_backLedMatrix.ActualHeight;               
                p_backLedMatrix.Children.Add(myLine);                
            }

            for (int i = 0; i <= p_backLedMatrix.ActualHeight; i += PIXEL_SIZE)
            {
                Line myLine = new Line();
                myLine.Stroke = System.Windows.Media.Brushes.White;
                myLine.StrokeThickness = 2;

                myLine.X1 = 0;
                myLine.Y1 = i;
                myLine.X2 = p_backLedMatrix.ActualWidth;
                myLine.Y2 = i;                
                p_backLedMatrix.Children.Add(myLine);
            }

        }

        /// <summary>
        /// Adds a new rectangle for one cell. Colours are stored row-major, so cell (x, y) is at
        /// index x + y * MATRIX_SIZE. With 20-pixel cells and a margin of 2, cell (3, 1) is an
        /// 18-pixel square at left 61 and top 21, leaving a one-pixel gap on each side.
        /// </summary>
        private void restaurarPixelLed(int pixelX, int pixelY, bool clean =false)
        {

            System.Windows.Shapes.Rectangle button = new System.Windows.Shapes.Rectangle();
            int posLeft = pixelX * PIXEL_SIZE;
            int posTop = pixelY * PIXEL_SIZE;

            // When clean is set, the stored colour is overwritten with black before painting, so
            // the array matches what is shown.
            if (clean)
                matrizBotones[pixelX + pixelY * MATRIX_SIZE] = System.Windows.Media.Colors.Black;

            button.Width = PIXEL_SIZE - MATRIX_BUTTONS_MARGIN;
            button.Height = PIXEL_SIZE - MATRIX_BUTTONS_MARGIN;
            button.Fill = new SolidColorBrush(matrizBotones[pixelX + pixelY * MATRIX_SIZE]);
            Canvas.SetLeft(button, posLeft + 1);
            Canvas.SetTop(button, posTop + 1);

            p_backLedMatrix.Children.Add(button);
        }

        private void repintarPanel(bool clean= false)
        {
            for (int i = 0; i < matrizBotones.Length; i++)
            {
                // Index i maps back to column i % MATRIX_SIZE and row i / MATRIX_SIZE; with 8
                // cells per row, i = 10 is column 2, row 1.
                restaurarPixelLed(i % MATRIX_SIZE, i / MATRIX_SIZE,clean);
            }
        }
        /// <summary>
        /// The canvas must have loaded first, since that allocates matrizBotones. The image must be
        /// at least MATRIX_SIZE pixels on each side, or GetPixel throws. Cells are filled row by
        /// row, with v as the row and h as the column.
        /// </summary>
        public void loadImage(System.Drawing.Bitmap image)
        {
            int index = 0;
            switch (Properties.Settings.Default.posicionGirada)
            {
                // Setting 0 copies the pixels unrotated. Setting 1 reads pixel (v, N-1-h), a
                // quarter turn clockwise: on an 8-cell grid, cell (0,0) takes pixel (0,7), the
                // bottom-left. Setting 2 turns by half, and setting 3 turns a quarter
                // counter-clockwise. Any other value leaves the stored colours unchanged and only
                // repaints.
                case 0:
                    for (int v = 0; v < MATRIX_SIZE; v++)
                    {
                        for (int h = 0; h < MATRIX_SIZE; h++)
                        {
                            System.Drawing.Color pixel = image.GetPixel(h, v);
                            matrizBotones[index] = System.Windows.Media.Color.FromArgb(pixel.A, pixel.R, pixel.G, pixel.B);
                            index++;
                        }
                    }


                    break;
                case 1:
                    for (int v = 0; v < MATRIX_SIZE; v++)
                    {
                        for (int h = 0; h < MATRIX_SIZE; h++)
                        {
                            System.Drawing.Color pixel = image.GetPixel(v, MATRIX_SIZE - h - 1);
                            matrizBotones[index] = System.Windows.Media.Color.FromArgb(pixel.A, pixel.R, pixel.G, pixel.B);
                            index++;
                        }
                    }
                    break;

                case 2:

                    for (int v = 0; v < MATRIX_SIZE; v++)
                    {
                        for (int h = 0; h < MATRIX_SIZE; h++)
                        {
                            System.Drawing.Color pixel = image.GetPixel(MATRIX_SIZE - h - 1, MATRIX_SIZE - v - 1);
                            matrizBotones[index] = System.Windows.Media.Color.FromArgb(pixel.A, pixel.R, pixel.G, pixel.B);
                            index++;
                        }
                    }

                    break;
                case 3:
                    for (int v = 0; v < MATRIX_SIZE; v++)
                    {
                        for (int h = 0; h < MATRIX_SIZE; h++)
                        {
                            System.Drawing.Color pixel = image.GetPixel(MATRIX_SIZE - v - 1, h);
                            matrizBotones[index] = System.Windows.Media.Color.FromArgb(pixel.A, pixel.R, pixel.G, pixel.B);
                            index++;
                        }
                    }
                    break;
            }

            // Old rectangles are removed first, because each repaint adds a fresh rectangle for
            // every cell.
            this.p_backLedMatrix.Children.Clear();
            repintarPanel();            
        }

        public void vaciar()
        {
            // Paints every cell black and stores black in the array. The canvas is not cleared
            // first, so the black squares are added over the current ones.
            repintarPanel(true);
        }
     
        private void p_backLedMatrix_Loaded(object sender, RoutedEventArgs e)
        {
            createButtonMatrixGUI();

        }
       
    }
}
