/*
 * Holds six values (a title identifier, an image value, a URL, a process identifier, and event and
 * student numbers) as plain mutable properties with no validation.
 */
namespace NorneTo.Model
{
    class Url
    {
        int eventIDValue;
        int studentIDValue;
        string IDUrlTitleValue;
        string imageValue;
        string urlValue;
        string IDProcesoValue;

        public int eventID { get => eventIDValue; set => eventIDValue = value; }
        public int studentID { get => studentIDValue; set => studentIDValue = value; }
        public string IDUrlTitle { get => IDUrlTitleValue; set => IDUrlTitleValue = value; }
        public string image { get => imageValue; set => imageValue = value; }
        public string url { get => urlValue; set => urlValue = value; }
        public string IDProceso { get => IDProcesoValue; set => IDProcesoValue = value; }

        /// <summary>
        /// The argument order differs from the property order: the four strings come first, then
        /// event ID, then student ID; every value, including null strings, is stored unchanged.
        /// </summary>
        public Url(string _IDUrlTitle, string _image, string _url, string _IDProceso, int _eventID, int _studentID)
        {
            eventID = _eventID;
            studentID = _studentID;
            IDUrlTitle = _IDUrlTitle;
            image = _image;
            url = _url;
            IDProceso = _IDProceso;
        }
    }
}
