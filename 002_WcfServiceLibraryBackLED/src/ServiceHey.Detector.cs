namespace WcfServiceLibraryBackLED
{
    public partial class ServiceHey
    {
        public void SaveStudentResponse(TypeStat type, Response response, Asignatura subject, bool examMode, string student, string school)
        {
        }
    }
}
