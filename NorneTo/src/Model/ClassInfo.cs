/*
 * Holds the room, materia, ciclo, curso and clase strings and the eventID of one entry. The
 * constructor copies each argument into its member, and only room is a property.
 */
namespace NorneTo.Model
{
    class ClassInfo
    {
        public string room { get; set; }
        public string materia;
        public string ciclo;
        public string curso;
        public string clase;

        public int eventID;

        public ClassInfo(string _room, string _materia, string _ciclo, string _curso, string _clase, int _eventID)
        {
            room = _room;
            materia = _materia;
            ciclo = _ciclo;
            curso = _curso;
            clase = _clase;
            eventID = _eventID;
        }
    }
}
