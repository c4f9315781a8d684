using System;
using static WcfServiceLibraryBackLED.ServiceHey;

namespace NorneTo.Model
{
    /// <summary>
    /// One row of tbRespuesta: an answer of the student.
    /// </summary>
    public class Respuestas
    {
        public Response TeclaPulsada { get; set; }
        public string Asignatura { get; set; }
        public bool ExamMode { get; set; }
        public string Estudiante { get; set; }
        public string Colegio { get; set; }
        public string Texto { get; set; }
        public DateTime Fecha { get; set; }
    }

    /// <summary>
    /// One row of tbEventos: an app, web or detector event.
    /// </summary>
    public class EventsApp
    {
        public TypeStat Tipo { get; set; }
        public DateTime Fecha { get; set; }
        public string ProcessName { get; set; }
        public string WebName { get; set; }
    }
}
