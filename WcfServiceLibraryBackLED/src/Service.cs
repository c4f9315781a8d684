using System.ServiceModel;
using System.Runtime.Serialization;
using System.ServiceModel.Web;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using System.Data.SQLite;
using System.Speech.Synthesis;
using System.Media;
using Newtonsoft.Json;
using System.Windows;

using HidSharp;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Management;

namespace WcfServiceLibraryBackLED
{
    #region Clases usadas por los servicios

    /// <summary>
    /// The defaults true and "Hello " apply only when created in code. DataContract deserialization
    /// skips field initializers, so missing members arrive as false and null.
    /// </summary>
    [DataContract]
    public class CompositeType
    {
        bool boolValue = true;
        string stringValue = "Hello ";

        [DataMember]
        public bool BoolValue
        {
            get { return boolValue; }
            set { boolValue = value; }
        }

        [DataMember]
        public string StringValue
        {
            get { return stringValue; }
            set { stringValue = value; }
        }

    }
    /// <summary>
    /// name is stored in the titleApp column. initialApps and the creation date are not carried
    /// here; they are set by whichever BBDD method stores the record.
    /// </summary>
    [DataContract]
    public class ApplicationInfo
    {
        /// <summary>
        /// nombre de la app a detectar
        /// </summary>
        [DataMember]
        public string processName { get; set; }
        /// <summary>
        /// nombre para mostrar en la web
        /// </summary>
        [DataMember]
        public string name { get; set; }
        /// <summary>
        /// Nombre de la imagen que se va a mostrar. Si esta vacio se usará la del sacada por el nombre del proceso que genera el evento
        /// </summary>
        [DataMember]
        public string imageName { get; set; }
        /// <summary>
        /// si se compara el processName exactamente o de forma flexible, por ejemplo atravez de Excel.contains()
        /// </summary>
        [DataMember]
        public bool exact { get; set; }
        /// <summary>
        /// Código del sonido que dispara la aplicación
        /// </summary>
        [DataMember]
        public string themeSound { get; set; }
        /// <summary>
        /// Comentario del evento
        /// </summary>
        [DataMember]
        public string comment { get; set; }
        /// <summary>
        /// tipo de app o web que se puede buscar
        /// </summary>
        [DataMember]
        public string type { get; set; }
    }

    #endregion
}
