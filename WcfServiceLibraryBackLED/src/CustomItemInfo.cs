/*
 * Holds one item's title, image name, theme sound, complete file path, numeric type and audio loop
 * flag as a WCF data contract, so each of the six properties is serialized when the object crosses
 * a service boundary.
 */
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Runtime.Serialization;
using System.Speech.Synthesis;


namespace WcfServiceLibraryBackLED
{
    /// <summary>
    /// Only DataMember properties are serialized, so a new property without that attribute never
    /// reaches the client.
    /// </summary>
    [DataContract]
    public class CustomItemInfo
    {

        private string _title;
        private string _imageName;
        private string _themeSound;
        private string _pathFileComplete;
        private int _type;
        private bool _audioLoop;

        /// <summary>
        /// With no Name given, each property's name is its wire name, so renaming one breaks
        /// existing callers.
        /// </summary>
        [DataMember]
        public string title
        {
            get { return _title; }
            set { _title = value; }
        }

        [DataMember]
        public string imageName
        {
            get { return _imageName; }
            set { _imageName = value; }
        }


        [DataMember]
        public string themeSound
        {
            get { return _themeSound; }
            set { _themeSound = value; }
        }


        [DataMember]
        public string pathFileComplete
        {
            get { return _pathFileComplete; }
            set { _pathFileComplete = value; }
        }

        [DataMember]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }


        /// <summary>
        /// A message without this member leaves it false.
        /// </summary>
        [DataMember]
        public bool audioLoop
        {
            get { return _audioLoop; }
            set { _audioLoop = value; }
        }
    }
}
