/*
 * Record of one application process tied to an event and a student. All six members are settable
 * properties, and the constructor takes the four strings first and then eventID and studentID.
 */
namespace NorneTo.Model
{
    class MyApp
    {
        public int eventID { get; set; }
        public int studentID { get; set; }
        public string processID { get; set; }
        public string image { get; set; }
        public string appName { get; set; }
        public string system { get; set; }

        public MyApp (string _processID, string _image, string _appName, string _system, int _eventID, int _studentID)
        {
            eventID = _eventID;
            studentID = _studentID;
            processID = _processID;
            image = _image;
            appName = _appName;
            system = _system;
        }
    }
}
