using System;
using System.Drawing;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Web;
using System.Threading;
using WcfServiceLibraryBackLED;

namespace ExampleHost
{
    /// <summary>
    /// Hosts ServiceHey over HTTP on 127.0.0.1 (port from the first argument, 8733 by default) and
    /// prints every frame it raises, one line per LED row: '#' lit, '.' off.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            // A non-numeric argument makes int.Parse throw before anything is hosted.
            int port = args.Length > 0 ? int.Parse(args[0]) : 8733;
            ServiceHey servicio = new ServiceHey();
            servicio.CallAlert += Imprimir;

            // Passing an instance rather than a type makes every request share this one object, so
            // the handler attached above sees frames from all callers.
            WebServiceHost host = new WebServiceHost(servicio, new Uri("http://127.0.0.1:" + port + "/"));
            ServiceEndpoint endpoint = host.AddServiceEndpoint(typeof(IServiceHey), new WebHttpBinding(), "");
            endpoint.EndpointBehaviors.Add(new CustomHeaderEndpointBehavior(CustomHeaderEndpointBehavior.CorsHeaders));
            host.Open();
            Console.WriteLine("ServiceHey on http://127.0.0.1:" + port + "/ (panel attached: " + servicio.escrituraPermitida() + ")");
            // The host is never closed; the process runs until it is killed.
            Thread.Sleep(Timeout.Infinite);
        }

        static readonly object consola = new object();

        static void Imprimir(object sender, BackLEDEventArgs e)
        {
            // Frames may arrive from concurrent requests, and the lock keeps each frame's rows
            // from interleaving with another's.
            lock (consola)
            {
                Console.WriteLine("frame " + e.stateMarquesina);
                for (int y = 0; y < e.frame.Height; y++)
                {
                    char[] fila = new char[e.frame.Width];
                    for (int x = 0; x < fila.Length; x++)
                    {
                        Color pixel = e.frame.GetPixel(x, y);
                        // A pixel counts as lit if any colour channel is non-zero. Alpha is
                        // ignored.
                        fila[x] = pixel.R + pixel.G + pixel.B > 0 ? '#' : '.';
                    }
                    Console.WriteLine(fila);
                }
            }
        }
    }
}
