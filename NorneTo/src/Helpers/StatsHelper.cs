/*
 * Builds two summary lists for data grids from records fetched through BBDD.Instance: one groups
 * application events by process name and totals the time spent in each, the other groups student
 * responses by the key pressed and counts them. Both methods walk the fetched list in order, add a
 * new row the first time a key is seen and otherwise update the row already in the list, then sort
 * the rows in descending order. Each new row gets an image path, taken from an icon folder beside
 * the database or from images under the application's executable path. The nested classes are
 * plain holders for those rows.
 */
using NorneTo.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using static WcfServiceLibraryBackLED.ServiceHey;

namespace NorneTo.Helpers
{
    class StatsHelper
    {
        #region subclases
        /// <summary>
        /// One row of the application-use summary: processName is the grouping key, timeOnIt holds
        /// the summed time and dateLastAccess the date of the last event merged in.
        /// </summary>
        public class StatsAppUse
        {
            string _image;
            TypeStat _type;
            DateTime _dateLastAccess;
            TimeSpan _timeOnIt;
            string _info;
            string _processName;
            string _url;
            string _appType;
            public string image { get => _image; set => _image = value; }
            public TypeStat type { get => _type; set => _type = value; }
            public DateTime dateLastAccess { get => _dateLastAccess; set => _dateLastAccess = value; }
            public TimeSpan timeOnIt { get => _timeOnIt; set => _timeOnIt = value; }
            public string info { get => _info; set => _info = value; }
            public string processName { get => _processName; set => _processName = value; }
            public string url { get => _url; set => _url = value; }
            public string appType { get => _appType; set => _appType = value; }

        }

        /// <summary>
        /// One row of the response summary: response is the grouping key, timesClick counts how
        /// many fetched responses carried it and lastTimeClick holds the date of the last one
        /// merged in.
        /// </summary>
        public class StudentResponseResume
        {
            string _image;
            Response _response;
            int _timesClick;
            DateTime _lastTimeClick;

            public string image { get => _image; set => _image = value; }
            public Response response { get => _response; set => _response = value; }
            public int timesClick { get => _timesClick; set => _timesClick = value; }
            public DateTime lastTimeClick { get => _lastTimeClick; set => _lastTimeClick = value; }
        }
        #endregion


        /// <summary>
        /// Fetches all events, passing fechaInicio on unchanged, and returns one row per distinct
        /// process name, sorted by total time with the longest first. Only events of type EXE
        /// produce or update rows; events of other types serve only as end points when timing the
        /// EXE event before them.
        /// </summary>
        public static List<StatsAppUse> loadDataGridWithGroupStatsByAppUse(DateTime fechaInicio = default(DateTime))
        {

            List<EventsApp> statsEventsList = BBDD.Instance.SelectAllEvents(fechaInicio);
            List<StatsAppUse> statsEventsResume = new List<StatsAppUse>();

            // An index loop is used rather than foreach because the time of event i is found by
            // looking ahead at later entries of the same list.
            for (int i = 0; i < statsEventsList.Count; i++)
            {
                var stat = statsEventsList[i];
                var item = new StatsAppUse();
                item.dateLastAccess = stat.Fecha;
                item.type = stat.Tipo;

                // The switch has a case only for TypeStat.EXE, so an event of any other type
                // passes with no effect on the result.
                switch (item.type)
                {

                    //EXE
                    case TypeStat.EXE:

                        // Looks for an earlier row with this process name; on a first sighting a
                        // temporary row is built from the app record so that its appType and name
                        // can be copied to item. That temporary row is not added to the list.
                        var old = statsEventsResume.FirstOrDefault(x => x.processName == stat.ProcessName);

                        if (old == null)
                        {
                            old = new StatsAppUse();

                            var app = BBDD.Instance.SelectApp(stat.ProcessName);
                            // An app record with a null type is labelled "system".
                            if (app.type == null) old.appType = "system"; else old.appType = app.type;
                            old.info = app.name;


                        }

                        item.appType = old.appType;

                        if (item.type == TypeStat.WEB)
                        {
                            item.info = stat.WebName;
                        }
                        else
                        {
                            item.info = old.info;
                            item.processName = stat.ProcessName;
                        }

                        // salir ends the look-ahead once a closing event is found; next is the
                        // offset from i of the event being checked.
                        bool salir = false;
                        int next = 1;
                        // The time on an EXE event runs up to the next event of type EXE, ZENLEVO
                        // or Background, skipping events of other types. For example, EXE at
                        // 10:00, WEB at 10:02 and EXE at 10:05 give 5 minutes. With no such later
                        // event the time stays zero. A later index is taken as a later time, so an
                        // entry out of order would give a negative span.
                        while (!salir && statsEventsList.Count > (i + next))
                        {

                            if (statsEventsList[i + next].Tipo == TypeStat.EXE || statsEventsList[i + next].Tipo == TypeStat.ZENLEVO || statsEventsList[i + next].Tipo == TypeStat.Background)
                            {
                                // Because item is new for each event, += here just sets timeOnIt
                                // from zero to the single span.
                                item.timeOnIt += statsEventsList[i + next].Fecha.Subtract(stat.Fecha);
                                salir = true;
                            }
                            else
                                next++;
                        }

                        //miramos si existe el item

                        if (!statsEventsResume.Exists(x => x.processName == item.processName))
                        {

                            //iamgen


                            if (System.IO.File.Exists(System.IO.Path.Combine(BBDD.BBDDPath, "Iconos", item.processName)))
                                item.image = System.IO.Path.Combine(BBDD.BBDDPath, "Iconos", item.processName);
                            else
                                item.image = MainWindow.ApplicationExePath + @"\images\hey.bmp";
                            // The first event of a process becomes its row, keeping that event's
                            // image, appType and info; the image is the file named after the
                            // process in the Iconos folder under BBDD.BBDDPath if it exists,
                            // otherwise the default hey.bmp under the executable path.
                            statsEventsResume.Add(item);
                        }
                        else
                        {
                            //o actualizamos los datos
                            var existing = statsEventsResume.Where(d => d.processName == item.processName).FirstOrDefault();
                            // Merging keeps the row's image and appType, adds this event's span to
                            // the total, and replaces dateLastAccess and info with this event's
                            // values, so the row ends with the values of the last matching event
                            // in list order. For example, spans of 5 and 3 minutes for one process
                            // give a timeOnIt of 8 minutes.
                            if (existing != null)
                            {
                                existing.dateLastAccess = item.dateLastAccess;
                                existing.timeOnIt += item.timeOnIt;
                                existing.info = item.info;
                            }
                            // This break leaves the switch, the same as the break after the
                            // if-else.
                            break;

                        }
                        break;


                }
            }

            if (statsEventsResume.Count > 0)
            {

                // Sorts in place with y compared to x, which gives descending order: rows of 8, 2
                // and 5 minutes end as 8, 5, 2. List.Sort is not stable, so rows with equal times
                // may come out in any order.
                statsEventsResume.Sort((x, y) => TimeSpan.Compare(y.timeOnIt, x.timeOnIt));


            }

            return statsEventsResume;

        }

        /// <summary>
        /// Fetches responses through SelectAllStudentsResponseByType with fechaInicio and tipo
        /// passed on unchanged, and returns one row per distinct TeclaPulsada value with how many
        /// times it occurred, most frequent first. For example, responses A, B, A give rows A with
        /// 2 and B with 1.
        /// </summary>
        public static List<StudentResponseResume> loadDataGridWithGroupStudentResponse(DateTime fechaInicio = default(DateTime), string tipo = "todas")
        {
            List<Respuestas> allRespuestasList = BBDD.Instance.SelectAllStudentsResponseByType(fechaInicio, tipo);
            List<StudentResponseResume> respuestasGroupByClick = new List<StudentResponseResume>();

            foreach(Respuestas respuesta in allRespuestasList)
            {      
                // A row is built for every response, but it is kept only when its key has not been
                // seen; otherwise only its date is copied to the existing row.
                var item = new StudentResponseResume();
                item.response = respuesta.TeclaPulsada;
                item.lastTimeClick = respuesta.Fecha;
                item.timesClick = 1;
                if (!respuestasGroupByClick.Exists(x => x.response == respuesta.TeclaPulsada))
                {                   
                    // The image is chosen once, for the first response with a given key.
                    item.image = setImageOfUserResponse(item.response);
                    respuestasGroupByClick.Add(item);
                }
                else
                {
                    var existing = respuestasGroupByClick.Where(d => d.response == item.response).FirstOrDefault();
                    if (existing != null)
                    {
                        existing.lastTimeClick = item.lastTimeClick;
                        // Each merged response adds one to the count started at 1 by the first,
                        // and lastTimeClick ends as the date of the last matching response in list
                        // order.
                        existing.timesClick = existing.timesClick + 1;
                    }                
                }
            }

            if (respuestasGroupByClick.Count > 0)
            {
                // Descending by count, as with the time sort above; rows with equal counts may
                // come out in any order since List.Sort is not stable.
                respuestasGroupByClick.Sort((x, y) => y.timesClick.CompareTo(x.timesClick));

            }

            return respuestasGroupByClick;
        }

        /// <summary>
        /// Maps a response value to an image path built by appending a fixed relative path to
        /// MainWindow.ApplicationExePath; the path is not checked for existence. Letter, yes/no,
        /// traffic-light, number, emotion and Manita values use .bmp files under images\escuela,
        /// the tl_ values and the two valoration values use .png files under chart, and any other
        /// value gets images\hey.bmp, the same default used for application rows.
        /// </summary>
        private static string setImageOfUserResponse(Response TeclaPulsada)
        {
            string image;
            switch (TeclaPulsada)
            {

                case Response.A:
                    image = MainWindow.ApplicationExePath + @"\images\escuela\letra_a.bmp";

                    break;
                case Response.B:
                    image = MainWindow.ApplicationExePath + @"\images\escuela\letra_b.bmp";

                    break;
                case Response.C:
                    image = MainWindow.ApplicationExePath + @"\images\escuela\letra_c.bmp";

                    break;
                case Response.D:
                    image = MainWindow.ApplicationExePath + @"\images\escuela\letra_d.bmp";

                    break;
                case Response.YES:
                    image = MainWindow.ApplicationExePath + @"\images\escuela\si.bmp";

                    break;
                case Response.NO:
                    image = MainWindow.ApplicationExePath + @"\images\escuela\no.bmp";

                    break;
                case Response.RED:
                    image = MainWindow.ApplicationExePath + @"\images\escuela\semaforo_rojo.bmp";

                    break;
                case Response.AMBER:
                    image = MainWindow.ApplicationExePath + @"\images\escuela\semaforo_ambar.bmp";

                    break;
                case Response.GREEN:
                    image = MainWindow.ApplicationExePath + @"\images\escuela\semaforo_verde.bmp";

                    break;

                case Response.SHARE:
                    image = MainWindow.ApplicationExePath + @"\images\escuela\compartir.bmp";

                    break;
                case Response.NUM_0:
                    image = MainWindow.ApplicationExePath + @"\images\escuela\numero_0.bmp";

                    break;
                case Response.NUM_1:
                    image = MainWindow.ApplicationExePath + @"\images\escuela\numero_1.bmp";

                    break;
                case Response.NUM_2:
                    image = MainWindow.ApplicationExePath + @"\images\escuela\numero_2.bmp";

                    break;
                case Response.NUM_3:
                    image = MainWindow.ApplicationExePath + @"\images\escuela\numero_3.bmp";

                    break;
                case Response.NUM_4:
                    image = MainWindow.ApplicationExePath + @"\images\escuela\numero_4.bmp";

                    break;
                case Response.NUM_5:
                    image = MainWindow.ApplicationExePath + @"\images\escuela\numero_5.bmp";

                    break;
                case Response.NUM_6:
                    image = MainWindow.ApplicationExePath + @"\images\escuela\numero_6.bmp";

                    break;
                case Response.NUM_7:
                    image = MainWindow.ApplicationExePath + @"\images\escuela\numero_7.bmp";

                    break;
                case Response.NUM_8:
                    image = MainWindow.ApplicationExePath + @"\images\escuela\numero_8.bmp";

                    break;
                case Response.NUM_9:
                    image = MainWindow.ApplicationExePath + @"\images\escuela\numero_9.bmp";

                    break;
                case Response.NUM_10:
                    image = MainWindow.ApplicationExePath + @"\images\escuela\numero_10.bmp";

                    break;


                case Response.Alegre:
                    image = MainWindow.ApplicationExePath + @"\images\escuela\emociones_alegre2.bmp";

                    break;

                case Response.Contento:
                    image = MainWindow.ApplicationExePath + @"\images\escuela\emociones_contento2.bmp";

                    break;
                case Response.Neutro:
                    image = MainWindow.ApplicationExePath + @"\images\escuela\emociones_neutro2.bmp";

                    break;
                case Response.Sorpresa:
                    image = MainWindow.ApplicationExePath + @"\images\escuela\emociones_sorpresa2.bmp";

                    break;
                case Response.Asco:
                    image = MainWindow.ApplicationExePath + @"\images\escuela\emociones_disgusto2.bmp";

                    break;
                case Response.Triste:
                    image = MainWindow.ApplicationExePath + @"\images\escuela\emociones_triste2.bmp";

                    break;

                case Response.Manita:
                    image = MainWindow.ApplicationExePath + @"\images\escuela\manita2.bmp";

                    break;                
                case Response.tl_semaforo:
                    image = MainWindow.ApplicationExePath + @"\chart\semaforo.png";

                    break;
                case Response.tl_abcd:
                    image = MainWindow.ApplicationExePath + @"\chart\abcd.png";

                    break;
                case Response.tl_yes_no:
                    image = MainWindow.ApplicationExePath + @"\chart\yesNo.png";

                    break;
                case Response.tl_test:
                    image = MainWindow.ApplicationExePath + @"\chart\freeText.png";

                    break;                
                case Response.valoration:
                    image = MainWindow.ApplicationExePath + @"\chart\numValoration.png";

                    break;
                    case Response.emotionsValoration:
                    image = MainWindow.ApplicationExePath + @"\chart\emojiValoration.png";

                    break;


                default:
                    image = MainWindow.ApplicationExePath + @"\images\hey.bmp";

                    break;
            }
            return image;
        }
    }
}
