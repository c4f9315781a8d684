/*
 * Declares the WCF service contract: operations to load text, colours, still images, animations
 * and image folders, toggle clock mode, clear output and record student responses, several
 * returning ServiceHey.State. Operations marked WebGet can also be called by HTTP GET, with
 * arguments taken from the query string, when the host exposes them on a web-style endpoint.
 * Overloads carry explicit operation names because WCF needs every operation name within one
 * contract to be unique.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.ServiceModel;
using System.Windows.Forms;
using System.ServiceModel.Web;

namespace WcfServiceLibraryBackLED
{
    [ServiceContract]
    public interface IServiceHey
    {
        [OperationContract]
        bool Conectar();

        [OperationContract]
        void CargarColor(System.Drawing.Color color);

        [WebGet]
        [OperationContract]
        ServiceHey.State CargarTextoBasico(string texto);

        [OperationContract]
        [WebGet]
        ServiceHey.State CargarTexto(string texto, string color, int vueltas = 1, bool conMargenInicial = false, bool arabe = false, int velocidad = 1);

        [WebGet]
        [OperationContract]
        ServiceHey.State PararTexto();

        [OperationContract]
        [WebGet]
        ServiceHey.State PausarTexto();

        /// <summary>
        /// Renamed so this string-path overload does not clash with the byte-array and Bitmap
        /// overloads; among the three, only this one is reachable by HTTP GET.
        /// </summary>
        [OperationContract(Name = "CargarImagenDesdeRuta")]
        [WebGet]
        void CargarImagen(string filePath);

        [OperationContract(Name = "CargarImagenDesdeStream")]
        void CargarImagen(byte[] bytesImagen);

        /// <summary>
        /// Keeps the default operation name CargarImagen, which stays unique only because the other
        /// two overloads are renamed.
        /// </summary>
        [OperationContract]
        void CargarImagen(Bitmap image);

        [OperationContract(Name = "CargarImagenDislikeDesdeRuta")]
        void CargarImagenDislike(string filePath);

        /// <summary>
        /// Keeps the default name CargarImagenDislike; the path overload is the one renamed to
        /// avoid the clash.
        /// </summary>
        [OperationContract]
        void CargarImagenDislike(Bitmap image);

        [OperationContract]
        void CargarAnimacion(string filePath);

        [OperationContract]
        ServiceHey.State PararAnimacion();

        [OperationContract]
        ServiceHey.State PausarAnimacion();

        [OperationContract]
        ServiceHey.State PlayAnimacion();

        [OperationContract]
        void CargarDirectorioImagenes(string pathDirectorio);

        [WebGet]
        [OperationContract]
        bool ModoReloj(bool estado);

        [WebGet]
        [OperationContract]
        bool ModoRelojTest();

        [OperationContract]
        [WebGet]
        bool getEstadoReloj();

        [WebGet]
        [OperationContract]
        bool escrituraPermitida();

        [OperationContract]
        [WebGet]
        void VaciarBackLED();

        /// <summary>
        /// vueltas defaults to 0 here but to 1 in CargarTexto; C# optional values are filled in
        /// only by callers compiling against this interface.
        /// </summary>
        [WebGet]
        [OperationContract]
        void CargarImagenGiratoria(string filePath, int vueltas = 0);

        [WebGet]
        [OperationContract]
        void SaveStudentResponse(ServiceHey.TypeStat type, ServiceHey.Response response, ServiceHey.Asignatura subject, bool examMode, string student, string school);
       
    }
}
