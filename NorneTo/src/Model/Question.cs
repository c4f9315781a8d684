using WcfServiceLibraryBackLED;

namespace NorneTo.Model
{
    /// <summary>
    /// A question of the teacher, as the class hub sends it: its text, its kind, the options A to E
    /// and the correct answer. The texts start empty, never null.
    /// </summary>
    public class Question
    {
        public enum Request
        {
            semaphore,
            abcd,
            yes_no,
            freeText,
            numValoration,
            emojiValoration
        }

        public int questionID { get; set; }
        public string request { get; set; } = "";
        public Request type { get; set; }
        public ServiceHey.Response response { get; set; }
        public string A { get; set; } = "";
        public string B { get; set; } = "";
        public string C { get; set; } = "";
        public string D { get; set; } = "";
        public string E { get; set; } = "";
        public string FreeResponse { get; set; } = "";
        public bool checkMayus { get; set; }
        public bool checkTildes { get; set; }
    }
}
