/*
 * Runs the student's answer screen and the LED board. It keeps the bindable state for every
 * question type, reacts to teacher events from SignalRManager, and turns key presses into logged
 * answers, board images and responses sent back. A press goes into ChangeOption, which updates
 * TeclaPulsada and calls PaintOption. PaintOption either opens the exam-mode dialog or calls
 * GetPathToRepaintTeclaPulsada, which sends the held key as the answer while a question is in
 * progress, logs it through BBDD and starts a thread that draws on the board through the shared
 * ServiceHey. The three request flags PedirVez, IrBano and MasDespacio exclude each other, and
 * VaciarBackLEDEDU draws the raised one instead of emptying the board.
 * SignalRManager.bloquearBotones gates every key that passes through ChangeOption, so the order in
 * which the handlers set it matters.
 */
using NorneTo.Helpers;
using NorneTo.View;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using NorneTo.Model;
using WcfServiceLibraryBackLED;
using System.Threading;
using System.Text.RegularExpressions;
using NorneTo.Properties;

namespace NorneTo.ViewModel
{
    /// <summary>
    /// Reached through Instance. Every object built, including one built through the public
    /// constructor, adds its own handlers to the ServiceHey and SignalRManager events in its
    /// constructor.
    /// </summary>
    class ViewModelTestBase : ViewModelBase
    {
        //******PROPIEDADES******//

        //Servicio
        private ServiceHey servicio;
        //Formulario pregunta Yes or No
        private string _preguntayesno;
        //Formulario pregunta Free Answer
        private ImageBrush _preguntafondo;
        /// <summary>
        /// Question texts for each panel. A question event fills the one for its type, and
        /// cleanQuestion or a class connection fills them with the esperandoPregunta resource.
        /// </summary>
        private string _preguntafreetext;
        private string _preguntasemaphore;
        private string _preguntaemoji;
        private string _preguntaabcde;
        private string _respuestaa;
        private string _respuestab;
        private string _respuestac;
        private string _respuestad;
        private string _respuestae;

        /// <summary>
        /// The student's free text, written through TextoLibre. Grading, the database log and the
        /// scrolled board text all read this field directly, so it must hold the final text before
        /// ProcedureCompleted is processed.
        /// </summary>
        private string _textoLibre = "";

        //PARA DISE;AR EL MODO EXAMEN
        private bool _modoExamen = false;
        /// <summary>
        /// The three request flags. Their setters keep at most one of them raised: raising one
        /// lowers the other two through their own setters.
        /// </summary>
        private bool _pedirVez = false;
        private bool _irBano = false;
        private bool _masDespacio = false;

        /// <summary>
        /// The last marquee state reported by the service. It starts as finished, so the first sent
        /// text is logged and scrolled rather than read as a request to stop a running animation.
        /// </summary>
        ServiceHey.State _estadoTexto = ServiceHey.State.finished;

        /// <summary>
        /// These five fields have no initializer. The default of the Visibility enum is Visible, so
        /// every option box starts shown until a question collapses the empty ones.
        /// </summary>
        private Visibility visibilitya;
        private Visibility visibilityb;
        private Visibility visibilityc;
        private Visibility visibilityd;
        private Visibility visibilitye;

        /// <summary>
        /// The key the student currently holds. Esperando means no key. Grading, the answer send
        /// and the request-flag repaint all read this value.
        /// </summary>
        ServiceHey.Response _teclaPulsada = ServiceHey.Response.Esperando;
        ServiceHey.Response _lastTeclaPulsada = ServiceHey.Response.Esperando;

        private static ViewModelTestBase instance = null;

        public string TextoLibre
        {
            get { return _textoLibre; }
            set
            {
                _textoLibre = value;
                RaisePropertyChanged("TextoLibre");
            }
        }

        //PARA DISE;AR EL MODO EXMAN
        public ServiceHey.State EstadoTexto { get => _estadoTexto; set { _estadoTexto = value; RaisePropertyChanged("EstadoTexto"); } }

        /// <summary>
        /// Read by PaintOption to decide whether an answer opens the exam dialog. The request-flag
        /// setters also pass it to BBDD when they log a request.
        /// </summary>
        public bool ModoExamen
        {
            get => _modoExamen;
            set
            {
                _modoExamen = value;
                RaisePropertyChanged("ModoExamen");
            }
        }
        /// <summary>
        /// The assigned value is ignored: every set flips the flag. Every caller in this class
        /// either assigns the negation or assigns false only after reading true, so the result
        /// matches the value written. Assigning the current value would flip the flag instead of
        /// leaving it.
        /// </summary>
        public bool PedirVez { get => _pedirVez; set {
                try
                {

                    string path = "";

                    // Raising the hand: log procedure_6 with the exam flag, pick the hand image
                    // and lower the other two requests.
                    if (!_pedirVez)
                    {
                        // The flag is raised before the others are lowered. With no key held,
                        // lowering IrBano or MasDespacio ends in VaciarBackLEDEDU, which now finds
                        // PedirVez true and draws the hand instead of emptying the board.
                        _pedirVez = true;
                        BBDD.Instance.InsertRespuesta(ServiceHey.Response.procedure_6, ModoExamen);
                        path = MainWindow.ApplicationExePath + "\\images\\escuela\\manita2.bmp";

                        if (IrBano)
                        {
                            IrBano = false;
                        }

                        if (MasDespacio)
                        {
                            MasDespacio = false;
                        }
                    }
                    else
                    {
                        _pedirVez = false;

                        // Also reached when IrBano or MasDespacio clear the hand, so the teacher
                        // is told the hand is down, before the repaint. PedirVezMethod sends the
                        // state again after every toggle.
                        SignalRManager.Instance.sendNotificationToTeacher(1, _pedirVez);

                        // Lowering the hand redraws the held key. With no key held, the path comes
                        // back empty and VaciarBackLEDEDU has already drawn another raised flag or
                        // emptied the board. With a key held, that call also resends and logs the
                        // key, because it works on TeclaPulsada.
                        path = GetPathToRepaintTeclaPulsada(TeclaPulsada);
                    }

                    // An empty path means the board was already handled inside
                    // GetPathToRepaintTeclaPulsada, so no second drawing thread is started.
                    if (path != "")
                    {
                        // The board call runs on its own thread, so the setter returns without
                        // waiting for the board.
                        new Thread(delegate ()
                        {
                            servicio.CargarImagen(path);
                        }).Start();
                    }
                }
                catch (Exception ex)
                {

                }
                // The flag has changed even when the log or the repaint failed.
                RaisePropertyChanged("PedirVez");
            } }
        
        /// <summary>
        /// Works the same way as PedirVez: every set flips the flag whatever value is assigned.
        /// Raising it logs procedure_8, draws toilet.png and lowers the other two requests.
        /// Lowering it redraws the held key.
        /// </summary>
        public bool IrBano { get => _irBano; set {
                try
                {
                    string path = "";

                    if (!_irBano)
                    {
                        // Raised before the others are lowered, so their repaint through
                        // VaciarBackLEDEDU shows the toilet image when no key is held.
                        _irBano = true;
                        BBDD.Instance.InsertRespuesta(ServiceHey.Response.procedure_8, ModoExamen);
                        path = MainWindow.ApplicationExePath + "\\images\\escuela\\toilet.png";

                        // Lowering PedirVez through its setter also tells the teacher that the
                        // hand is down.
                        if (PedirVez)
                        {
                            PedirVez = false;
                        }

                        if (MasDespacio)
                        {
                            MasDespacio = false;
                        }
                    }
                    else
                    {
                        _irBano = false;

                        // The same redraw as when the hand is lowered. The empty path for
                        // Esperando means no thread is started below.
                        path = GetPathToRepaintTeclaPulsada(TeclaPulsada);
                    }

                    if (path != "")
                    {
                        new Thread(delegate ()
                        {
                            servicio.CargarImagen(path);
                        }).Start();
                    }
                }
                catch (Exception ex)
                {

                }
                // Raised after the try block, so bindings see the new flag even if the log or a
                // repaint threw.
                RaisePropertyChanged("IrBano");
            } }
        /// <summary>
        /// Flips on every set, like the other two request flags. Raising it logs procedure_7, draws
        /// slow.png and lowers IrBano and PedirVez. Lowering it redraws the held key.
        /// </summary>
        public bool MasDespacio { get => _masDespacio; set {

                try
                {
                    string path = "";

                    if (!_masDespacio)
                    {
                        // Raised first, so the flags it lowers repaint the slow image through
                        // VaciarBackLEDEDU when no key is held.
                        _masDespacio = true;
                        BBDD.Instance.InsertRespuesta(ServiceHey.Response.procedure_7, ModoExamen);
                        path = MainWindow.ApplicationExePath + "\\images\\escuela\\slow.png";

                        if (IrBano)
                        {
                            IrBano = false;
                        }

                        if (PedirVez)
                        {
                            PedirVez = false;
                        }
                    }
                    else
                    {
                        _masDespacio = false;

                        // Redraws the held key, or lets VaciarBackLEDEDU clear the board when no
                        // key is held.
                        path = GetPathToRepaintTeclaPulsada(TeclaPulsada);
                    }

                    if (path != "")
                    {
                        new Thread(delegate ()
                        {
                            servicio.CargarImagen(path);
                        }).Start();
                    }
                }
                catch (Exception ex)
                {

                }
                RaisePropertyChanged("MasDespacio");
            }
        }
        
        /// <summary>
        /// Question text of the yes/no panel. It is replaced by the esperandoPregunta resource on
        /// clean and on class connection.
        /// </summary>
        public string PreguntaYesNo
        {
            get { return _preguntayesno; }
            set
            {
                _preguntayesno = value;
                RaisePropertyChanged("PreguntaYesNo");
            }
        }
        Visibility _visibilidad = System.Windows.Visibility.Hidden;
        /// <summary>
        /// Visibility of the yes/no panel. Question arrival, clean, class connection and disconnect
        /// all set it to Hidden.
        /// </summary>
        public Visibility Visibilidad
        {
            get { return _visibilidad; }
            set
            {
                _visibilidad = value;
                RaisePropertyChanged("Visibilidad");
            }
        }
        Visibility _visibilityPanelABCDCE = System.Windows.Visibility.Hidden;
        public Visibility VisibilityPanelABCDCE
        {
            get { return _visibilityPanelABCDCE; }
            set
            {
                _visibilityPanelABCDCE = value;
                RaisePropertyChanged("VisibilityPanelABCDCE");
            }
        }
        /// <summary>
        /// Brush behind the question text. It is reloaded from the textBoxPregunta resource on each
        /// question, clean and class connection event.
        /// </summary>
        public ImageBrush preguntaFondo
        {
            get { return _preguntafondo; }
            set
            {
                _preguntafondo = value;
                RaisePropertyChanged("preguntaFondo");
            }
        }
        /// <summary>
        /// Answer-box images are application resource paths, and the sinpisar files are the neutral
        /// state. Grading sets the acierto image on the right box when the held key matches.
        /// Otherwise it sets fallo on the held box and pisada on the right box.
        /// </summary>
        string _imagenRespuestaCorrecta = "/Resources/cajab_sinpisar.png";
        public string imagenRespuestaCorrecta
        {
            get { return _imagenRespuestaCorrecta; }
            set
            {
                _imagenRespuestaCorrecta = value;
                RaisePropertyChanged("imagenRespuestaCorrecta");
            }
        }
        string _imagenRespuestaCorrectaA = "/Resources/cajaa_sinpisar.png";
        public string imagenRespuestaCorrectaA
        {
            get { return _imagenRespuestaCorrectaA; }
            set
            {
                _imagenRespuestaCorrectaA = value;
                RaisePropertyChanged("imagenRespuestaCorrectaA");
            }
        }
        string _imagenRespuestaCorrectaB = "/Resources/cajab_sinpisar.png";
        public string imagenRespuestaCorrectaB
        {
            get { return _imagenRespuestaCorrectaB; }
            set
            {
                _imagenRespuestaCorrectaB = value;
                RaisePropertyChanged("imagenRespuestaCorrectaB");
            }
        }
        string _imagenRespuestaCorrectaC = "/Resources/cajac_sinpisar.png";
        public string imagenRespuestaCorrectaC
        {
            get { return _imagenRespuestaCorrectaC; }
            set
            {
                _imagenRespuestaCorrectaC = value;
                RaisePropertyChanged("imagenRespuestaCorrectaC");
            }
        }
        string _imagenRespuestaCorrectaD = "/Resources/cajad_sinpisar.png";
        public string imagenRespuestaCorrectaD
        {
            get { return _imagenRespuestaCorrectaD; }
            set
            {
                _imagenRespuestaCorrectaD = value;
                RaisePropertyChanged("imagenRespuestaCorrectaD");
            }
        }
        string _imagenRespuestaCorrectaE = "/Resources/cajae_sinpisar.png";
        public string imagenRespuestaCorrectaE
        {
            get { return _imagenRespuestaCorrectaE; }
            set
            {
                _imagenRespuestaCorrectaE = value;
                RaisePropertyChanged("imagenRespuestaCorrectaE");
            }
        }

        /// <summary>
        /// Shown whenever an abcd answer is graded. It is hidden again when nothing was held, and
        /// on a new question, clean or disconnect.
        /// </summary>
        Visibility visibilityrespuestasgratificacion = Visibility.Hidden;
        public Visibility VisibilityRespuestasGratificacion
        {
            get { return visibilityrespuestasgratificacion; }
            set
            {
                visibilityrespuestasgratificacion = value;
                RaisePropertyChanged("VisibilityRespuestasGratificacion");
            }
        }
        /// <summary>
        /// Switches to ok.png or oops.png when a yes/no answer is graded. A new question, clean or
        /// disconnect set it back to the neutral image.
        /// </summary>
        string _imagenYesRespuesta = "/Resources/yes_sinpisar.png";
        public string imagenYesRespuesta
        {
            get { return _imagenYesRespuesta; }
            set
            {
                _imagenYesRespuesta = value;
                RaisePropertyChanged("imagenYesRespuesta");
            }
        }
        string _imagenNoRespuesta = "/Resources/no_sinpisar.png";
        public string imagenNoRespuesta
        {
            get { return _imagenNoRespuesta; }
            set
            {
                _imagenNoRespuesta = value;
                RaisePropertyChanged("imagenNoRespuesta");
            }
        }

        /// <summary>
        /// After grading, only the box of the held yes/no key becomes visible, carrying its mark.
        /// </summary>
        Visibility visibilityyesrespuesta = Visibility.Hidden;
        public Visibility VisibilityYesRespuesta
        {
            get { return visibilityyesrespuesta; }
            set
            {
                visibilityyesrespuesta = value;
                RaisePropertyChanged("VisibilityYesRespuesta");
            }
        }
        Visibility visibilitynorespuesta = Visibility.Hidden;
        public Visibility VisibilityNoRespuesta
        {
            get { return visibilitynorespuesta; }
            set
            {
                visibilitynorespuesta = value;
                RaisePropertyChanged("VisibilityNoRespuesta");
            }
        }

        string _imagenRespuestaCorrectaAux = "/Resources/cajab_sinpisar.png";
        public string imagenRespuestaCorrectaAux
        {
            get { return _imagenRespuestaCorrectaAux; }
            set
            {
                _imagenRespuestaCorrectaAux = value;
                RaisePropertyChanged("imagenRespuestaCorrectaAux");
            }
        }
        string _respuestaCorrecta = "";
        public string respuestaCorrecta
        {
            get { return _respuestaCorrecta; }
            set
            {
                _respuestaCorrecta = value;
                RaisePropertyChanged("respuestaCorrecta");
            }
        }
        string _respuestaCorrectaAux = "";
        public string respuestaCorrectaAux
        {
            get { return _respuestaCorrectaAux; }
            set
            {
                _respuestaCorrectaAux = value;
                RaisePropertyChanged("respuestaCorrectaAux");
            }
        }
        /// <summary>
        /// Shows the ok or oops image from free-text grading. The separate text flag below also
        /// shows the teacher's answer, and is set only after a wrong answer.
        /// </summary>
        Visibility visibilityrespuestafreetext = Visibility.Hidden;
        public Visibility VisibilityRespuestaFreeText
        {
            get { return visibilityrespuestafreetext; }
            set
            {
                visibilityrespuestafreetext = value;
                RaisePropertyChanged("VisibilityRespuestaFreeText");
            }
        }
        Visibility visibilityrespuestatextofreetext = Visibility.Hidden;
        public Visibility VisibilityRespuestaTextoFreeText
        {
            get { return visibilityrespuestatextofreetext; }
            set
            {
                visibilityrespuestatextofreetext = value;
                RaisePropertyChanged("VisibilityRespuestaTextoFreeText");
            }
        }
        /// <summary>
        /// Empty while no free-text grade is shown.
        /// </summary>
        string _imagenRespuestaFreeText = "";
        public string imagenRespuestaFreeText
        {
            get { return _imagenRespuestaFreeText; }
            set
            {
                _imagenRespuestaFreeText = value;
                RaisePropertyChanged("imagenRespuestaFreeText");
            }
        }
        public string PreguntaFreeText
        {
            get { return _preguntafreetext; }
            set
            {
                _preguntafreetext = value;
                RaisePropertyChanged("PreguntaFreeText");
            }
        }

        private bool _visibilidadfreetext = false;
        public bool VisibilidadFreeText
        {
            get { return _visibilidadfreetext; }
            set
            {
                _visibilidadfreetext = value;
                RaisePropertyChanged("VisibilidadFreeText");
            }
        }
        /// <summary>
        /// Built as the respuestaFreeText resource, a space and the teacher's normalized answer, so
        /// a teacher answer of "la  casa " appears as the resource text followed by " la casa".
        /// </summary>
        string _respuestaCorrectaFreeText = "";
        public string respuestaCorrectaFreeText
        {
            get { return _respuestaCorrectaFreeText; }
            set
            {
                _respuestaCorrectaFreeText = value;
                RaisePropertyChanged("respuestaCorrectaFreeText");
            }
        }
        public string PreguntaSemaphore
        {
            get { return _preguntasemaphore; }
            set
            {
                _preguntasemaphore = value;
                RaisePropertyChanged("PreguntaSemaphore");
            }
        }

        /// <summary>
        /// Question arrival, clean, class connection and disconnect all set the semaphore, emoji
        /// and free-text flags to false. Nothing in this class sets them true.
        /// </summary>
        private bool _visibilidadsemaphore = false;

        public bool VisibilidadSemaphore
        {
            get { return _visibilidadsemaphore; }
            set
            {
                _visibilidadsemaphore = value;
                RaisePropertyChanged("VisibilidadSemaphore");
            }
        }

        public string PreguntaEmoji
        {
            get { return _preguntaemoji; }
            set
            {
                _preguntaemoji = value;
                RaisePropertyChanged("PreguntaEmoji");
            }
        }

        private bool _visibilidademoji = false;
        public bool VisibilidadEmoji
        {
            get { return _visibilidademoji; }
            set
            {
                _visibilidademoji = value;
                RaisePropertyChanged("VisibilidadEmoji");
            }
        }

        /// <summary>
        /// Both grids start true. A numValoration question turns the emoji grid off and an
        /// emojiValoration question turns the number grid off, while clean and disconnect turn both
        /// back on.
        /// </summary>
        private bool _visibilidadgridnumeros = true;
        public bool VisibilidadGridNumeros
        {
            get { return _visibilidadgridnumeros; }
            set
            {
                _visibilidadgridnumeros = value;
                RaisePropertyChanged("VisibilidadGridNumeros");
            }
        }
        private bool _visibilidadgridemoji = true;
        public bool VisibilidadGridEmojis
        {
            get { return _visibilidadgridemoji; }
            set
            {
                _visibilidadgridemoji = value;
                RaisePropertyChanged("VisibilidadGridEmojis");
            }
        }

        /// <summary>
        /// Set false after an answer is sent during a question, on clean and on class connection.
        /// Set true on a new freeText question and on disconnect.
        /// </summary>
        bool _isEnabledTextoLibre = true;

        /// <summary>
        /// Unlike the other properties here, this one raises no change notification when the value
        /// does not change.
        /// </summary>
        public bool IsEnabledTextoLibre
        {
            get { return _isEnabledTextoLibre; }
            set
            {
                if (_isEnabledTextoLibre == value)
                    return;

                _isEnabledTextoLibre = value;

                RaisePropertyChanged("IsEnabledTextoLibre");
            }
        }

        Thickness _marginnumeros = new Thickness(0, 0, 0, 0);
        public Thickness MarginNumeros
        {
            get { return _marginnumeros; }
            set
            {
                _marginnumeros = value;
                RaisePropertyChanged("MarginNumeros");
            }
        }
        Thickness _marginemojis = new Thickness(0, 0, 0, 0);
        public Thickness MarginEmojis
        {
            get { return _marginemojis; }
            set
            {
                _marginemojis = value;
                RaisePropertyChanged("MarginEmojis");
            }
        }
        Thickness _marginTextoLibre = new Thickness(0, 0, 0, 0);
        public Thickness MarginTextoLibre
        {
            get { return _marginTextoLibre; }
            set
            {
                _marginTextoLibre = value;
                RaisePropertyChanged("MarginTextoLibre");
            }
        }
        /// <summary>
        /// These brushes are looked up with FindResource while the object is constructed. In WPF
        /// that lookup throws if the key is missing, so the instance must be created after the
        /// application resources are loaded.
        /// </summary>
        ImageBrush _respuestaabackground = (ImageBrush)Application.Current.FindResource("cajaASinPisar");
        public ImageBrush respuestaABackground
        {
            get { return _respuestaabackground; }
            set
            {
                _respuestaabackground = value;
                RaisePropertyChanged("respuestaABackground");
            }
        }
        ImageBrush _respuestabbackground = (ImageBrush)Application.Current.FindResource("cajaBSinPisar");
        public ImageBrush respuestaBBackground
        {
            get { return _respuestabbackground; }
            set
            {
                _respuestabbackground = value;
                RaisePropertyChanged("respuestaBBackground");
            }
        }
        ImageBrush _respuestacbackground = (ImageBrush)Application.Current.FindResource("cajaCSinPisar");
        public ImageBrush respuestaCBackground
        {
            get { return _respuestacbackground; }
            set
            {
                _respuestacbackground = value;
                RaisePropertyChanged("respuestaCBackground");
            }
        }
        ImageBrush _respuestadbackground = (ImageBrush)Application.Current.FindResource("cajaDSinPisar");
        public ImageBrush respuestaDBackground
        {
            get { return _respuestadbackground; }
            set
            {
                _respuestadbackground = value;
                RaisePropertyChanged("respuestaDBackground");
            }
        }
        ImageBrush _respuestaebackground = (ImageBrush)Application.Current.FindResource("cajaESinPisar");
        public ImageBrush respuestaEBackground
        {
            get { return _respuestaebackground; }
            set
            {
                _respuestaebackground = value;
                RaisePropertyChanged("respuestaEBackground");
            }
        }

        Visibility _visibilidadabcde = Visibility.Hidden;
        /// <summary>
        /// Text of the abcd question. It is replaced by the esperandoPregunta resource on clean and
        /// on class connection.
        /// </summary>
        public string PreguntaABCDE
        {
            get { return _preguntaabcde; }
            set
            {
                _preguntaabcde = value;
                RaisePropertyChanged("PreguntaABCDE");
            }
        }

        public Visibility VisibilidadABCDE
        {
            get { return _visibilidadabcde; }
            set
            {
                _visibilidadabcde = value;
                RaisePropertyChanged("VisibilidadABCDE");
            }
        }

        public string respuestaA
        {
            get { return _respuestaa; }
            set
            {
                _respuestaa = value;
                RaisePropertyChanged("respuestaA");
            }
        }

        public string respuestaB
        {
            get { return _respuestab; }
            set
            {
                _respuestab = value;
                RaisePropertyChanged("respuestaB");
            }
        }

        public string respuestaC
        {
            get { return _respuestac; }
            set
            {
                _respuestac = value;
                RaisePropertyChanged("respuestaC");
            }
        }

        public string respuestaD
        {
            get { return _respuestad; }
            set
            {
                _respuestad = value;
                RaisePropertyChanged("respuestaD");
            }
        }

        public string respuestaE
        {
            get { return _respuestae; }
            set
            {
                _respuestae = value;
                RaisePropertyChanged("respuestaE");
            }
        }

        /// <summary>
        /// When an abcd question arrives, this grid is turned off and the answers grid below is
        /// turned on.
        /// </summary>
        bool _visibilidadgridabcde = true;

        public bool VisibilidadGridABCDE
        {
            get { return _visibilidadgridabcde; }
            set
            {
                _visibilidadgridabcde = value;
                RaisePropertyChanged("VisibilidadGridABCDE");
            }
        }

        bool _visibilidadgridrespuestasabcde = false;

        public bool VisibilidadGridRespuestasABCDE
        {
            get { return _visibilidadgridrespuestasabcde; }
            set
            {
                _visibilidadgridrespuestasabcde = value;
                RaisePropertyChanged("VisibilidadGridRespuestasABCDE");
            }
        }
        /// <summary>
        /// Collapsed when the current abcd question has empty text for this letter, so an unused
        /// option takes no space. Reset to Visible on each new abcd question.
        /// </summary>
        public Visibility VisibilityA
        {
            get { return visibilitya; }
            set
            {
                visibilitya = value;
                RaisePropertyChanged("VisibilityA");
            }
        }
        public Visibility VisibilityB
        {
            get { return visibilityb; }
            set
            {
                visibilityb = value;
                RaisePropertyChanged("VisibilityB");
            }
        }

        public Visibility VisibilityC
        {
            get { return visibilityc; }
            set
            {
                visibilityc = value;
                RaisePropertyChanged("VisibilityC");
            }
        }

        public Visibility VisibilityD
        {
            get { return visibilityd; }
            set
            {
                visibilityd = value;
                RaisePropertyChanged("VisibilityD");
            }
        }
        public Visibility VisibilityE
        {
            get { return visibilitye; }
            set
            {
                visibilitye = value;
                RaisePropertyChanged("VisibilityE");
            }
        }

        Thickness _marginrespuestaabcde = new Thickness(71, -550, 80, 0);
        public Thickness MarginRespuestaABCDE
        {
            get { return _marginrespuestaabcde; }
            set
            {
                _marginrespuestaabcde = value;
                RaisePropertyChanged("MarginRespuestaABCDE");
            }
        }

        Visibility visibilityrespuestaabcde = Visibility.Hidden;
        public Visibility VisibilityRespuestaABCDE
        {
            get { return visibilityrespuestaabcde; }
            set
            {
                visibilityrespuestaabcde = value;
                RaisePropertyChanged("VisibilityRespuestaABCDE");
            }
        }
        Thickness _marginrespuestaabcdeaux = new Thickness(71, -550, 80, 0);
        public Thickness MarginRespuestaABCDEAux
        {
            get { return _marginrespuestaabcdeaux; }
            set
            {
                _marginrespuestaabcdeaux = value;
                RaisePropertyChanged("MarginRespuestaABCDEAux");
            }
        }

        Visibility visibilityrespuestaabcdeaux = Visibility.Hidden;
        public Visibility VisibilityRespuestaABCDEAux
        {
            get { return visibilityrespuestaabcdeaux; }
            set
            {
                visibilityrespuestaabcdeaux = value;
                RaisePropertyChanged("VisibilityRespuestaABCDEAux");
            }
        }
        Thickness _margincajab = new Thickness(70, 0, 81, 0);
        public Thickness MarginCajaB
        {
            get { return _margincajab; }
            set
            {
                _margincajab = value;
                RaisePropertyChanged("MarginCajaB");
            }
        }

        /// <summary>
        /// Shown when a semaphore question arrives, and hidden on clean and disconnect.
        /// </summary>
        Visibility visibilitysharepregunta = Visibility.Hidden;
        public Visibility VisibilitySharePregunta
        {
            get { return visibilitysharepregunta; }
            set
            {
                visibilitysharepregunta = value;
                RaisePropertyChanged("VisibilitySharePregunta");
            }
        }

        /// <summary>
        /// The blink flags mark the right box after a wrong abcd answer. One is set only when its
        /// option has text, and all are cleared on each new question, clean and disconnect.
        /// </summary>
        bool _blinkA = false;

        public bool BlinckA
        {
            get { return _blinkA; }
            set
            {
                _blinkA = value;
                RaisePropertyChanged("BlinckA");
            }
        }
        bool _blinkB = false;

        public bool BlinckB
        {
            get { return _blinkB; }
            set
            {
                _blinkB = value;
                RaisePropertyChanged("BlinckB");
            }
        }
        bool _blinkC = false;

        public bool BlinckC
        {
            get { return _blinkC; }
            set
            {
                _blinkC = value;
                RaisePropertyChanged("BlinckC");
            }
        }
        bool _blinkD = false;

        public bool BlinckD
        {
            get { return _blinkD; }
            set
            {
                _blinkD = value;
                RaisePropertyChanged("BlinckD");
            }
        }

        bool _blinkE = false;

        public bool BlinckE
        {
            get { return _blinkE; }
            set
            {
                _blinkE = value;
                RaisePropertyChanged("BlinckE");
            }
        }
        /// <summary>
        /// True while the exam dialog is open. ShowDialog runs a nested message loop, so presses
        /// can reach PaintOption again during it. With this flag set they take the normal drawing
        /// path instead of opening a second dialog.
        /// </summary>
        bool timerExamen = false;


        /// <summary>
        /// Stops the board animation, releases the held key and draws examen_terminado2.bmp on a
        /// new thread. The ChangeOption call repaints only if SignalRManager is not blocking
        /// buttons at that moment.
        /// </summary>
        public void PreguntaEnCurso()
        {
            MainWindow.servicio.PararAnimacion();
            // Assigning Esperando always leaves Esperando. A different key is replaced, and a
            // repeated Esperando is reset to Esperando by the setter.
            TeclaPulsada = ServiceHey.Response.Esperando;
            ChangeOption(TeclaPulsada);

            string path = MainWindow.ApplicationExePath + "\\images\\escuela\\examen_terminado2.bmp";

            new Thread(delegate ()
            {
                servicio.CargarImagen(path);
            }).Start();

        }
        /// <summary>
        /// Assigning the held key again releases it. With Letter_a held, assigning Letter_a gives
        /// Esperando, while assigning Letter_b gives Letter_b. ProcedureCompleted is exempt, so
        /// sending text twice keeps it and both sends go through.
        /// </summary>
        public ServiceHey.Response TeclaPulsada
        {
            get { return _teclaPulsada; }
            set
            {
                try
                {
                    if (_teclaPulsada != value || value == ServiceHey.Response.ProcedureCompleted)
                    {
                        _teclaPulsada = value;
                    }
                    else
                    {
                        _teclaPulsada = ServiceHey.Response.Esperando;
                    }

                    // Anything thrown here, including by a change handler, is swallowed by the
                    // catch below.
                    RaisePropertyChanged("TeclaPulsada");
                }
                catch (Exception ex)
                {

                }
            }
        }

        #region Commands

        /// <summary>
        /// Bound commands. Each receives the view's command parameter, and ChangeOptionCommand
        /// expects a boxed ServiceHey.Response.
        /// </summary>
        public RelayCommand ChangeOptionCommand { get; set; }
        public RelayCommand ReloadCommand { get; set; }
        public RelayCommand SendTextCommand { get; set; }
        public RelayCommand PedirVezCommand { get; set; }
        public RelayCommand IrBanoCommand { get; set; }
        public RelayCommand MasDespacioCommand { get; set; }


        #endregion

        #region Singleton
        /// <summary>
        /// Double-checked locking. The outer check skips the lock once the instance exists, and the
        /// inner check stops two threads that both saw null from each building an instance.
        /// </summary>
        private static object syncRoot = new object();
        public static ViewModelTestBase Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                            instance = new ViewModelTestBase();
                    }
                }
                return instance;
            }
        }
        #endregion

        public ViewModelTestBase()
        {
            // Copies MainWindow.servicio, so MainWindow must have set it before the first access
            // to Instance. Every board call in this class then goes through this field, except the
            // PararAnimacion call in PreguntaEnCurso.
            servicio = NorneTo.MainWindow.servicio;
            // Marquee state reports keep EstadoTexto current. That value decides whether
            // ProcedureCompleted scrolls text or stops the animation, and whether it opens the
            // exam dialog.
            servicio.CallAlert += servicio_CallAlertFreeAnswer;
            ChangeOptionCommand = new RelayCommand(ChangeOption);
            ReloadCommand = new RelayCommand(Reload);
            SendTextCommand = new RelayCommand(SendText);
            PedirVezCommand = new RelayCommand(PedirVezMethod);
            IrBanoCommand = new RelayCommand(IrBanoMethod);
            MasDespacioCommand = new RelayCommand(MasDespacioMethod);

            //Leemos el servicio de signalR para recibir preguntas
            SignalRManager.Instance.CallAlert += SignalR_CallAlert;
        }

        /// <summary>
        /// One handler for every teacher event, branching on tipoEvento. response grades the held
        /// key; question prepares the panel for its type; cleanQuestion and a class connection
        /// return to the waiting state; disconnect unlocks local use. Any other tipoEvento is
        /// ignored.
        /// </summary>
        private void SignalR_CallAlert(object sender, SignalR_EventArgs e)
        {
            // Grading compares TeclaPulsada, or the typed text for freeText, with the teacher's
            // answer. A right answer writes Score 1, the respuestaCorrecta text and Respuesta true
            // to SignalRManager. A wrong answer with a key held writes 0, respuestaIncorrecta and
            // false.
            if (e.tipoEvento == SignalR_EventArgs.TypeEvent.response)
            {
                switch (e.Question.type)
                {
                    case Question.Request.freeText:
                        // Both texts have every whitespace run collapsed to one space and are then
                        // trimmed, so "  la   casa " and "la casa" compare equal. Regex.Replace
                        // throws on null input, so FreeResponse must be set.
                        string respuestaProfesor = Regex.Replace(e.Question.FreeResponse, @"\s+", " ").Trim();
                        string respuestaAlumno = Regex.Replace(_textoLibre, @"\s+", " ").Trim();

                        // checkMayus makes letter case count, and checkTildes makes accents count.
                        // In this branch neither counts, so accents are stripped and case is
                        // ignored: "Canción" and "cancion" become "Cancion" and "cancion" and
                        // match.
                        if (!e.Question.checkMayus && !e.Question.checkTildes)
                        {
                            // A match is graded right without looking at TeclaPulsada, so an empty
                            // teacher answer matches an empty text even when nothing was sent.
                            if (removeTildes(respuestaProfesor).Equals(removeTildes(respuestaAlumno), StringComparison.InvariantCultureIgnoreCase))
                            {
                                VisibilityRespuestaFreeText = System.Windows.Visibility.Visible;
                                imagenRespuestaFreeText = "/Resources/ok.png";
                                SignalRManager.Instance.Score = 1;
                                SignalRManager.Instance.EstadoRespuesta = (string)Application.Current.Resources["respuestaCorrecta"];
                                SignalRManager.Instance.Respuesta = true;
                            }
                            else
                            {
                                // A wrong text shows oops and the teacher's answer only once
                                // something was sent. With no key held, the marks are hidden and
                                // SignalRManager keeps its previous score.
                                if (!TeclaPulsada.Equals(ServiceHey.Response.Esperando))
                                {
                                    VisibilityRespuestaFreeText = System.Windows.Visibility.Visible;
                                    imagenRespuestaFreeText = "/Resources/oops.png";
                                    VisibilityRespuestaTextoFreeText = System.Windows.Visibility.Visible;
                                    respuestaCorrectaFreeText = (string)Application.Current.Resources["respuestaFreeText"] + " " + respuestaProfesor;
                                    SignalRManager.Instance.Score = 0;
                                    SignalRManager.Instance.EstadoRespuesta = (string)Application.Current.Resources["respuestaIncorrecta"];
                                    SignalRManager.Instance.Respuesta = false;
                                }
                                else
                                {
                                    VisibilityRespuestaFreeText = System.Windows.Visibility.Hidden;
                                    imagenRespuestaFreeText = "";
                                    VisibilityRespuestaTextoFreeText = System.Windows.Visibility.Hidden;
                                    respuestaCorrectaFreeText = "";
                                }
                            }
                        }
                        else if (!e.Question.checkMayus && e.Question.checkTildes)
                        {
                            // Accents count and case does not. "Canción" against "cancion" now
                            // fails, while "CANCIÓN" against "canción" still matches.
                            if (respuestaProfesor.Equals(respuestaAlumno, StringComparison.InvariantCultureIgnoreCase))
                            {
                                VisibilityRespuestaFreeText = System.Windows.Visibility.Visible;
                                imagenRespuestaFreeText = "/Resources/ok.png";
                                SignalRManager.Instance.Score = 1;
                                SignalRManager.Instance.EstadoRespuesta = (string)Application.Current.Resources["respuestaCorrecta"];
                                SignalRManager.Instance.Respuesta = true;
                            }
                            else
                            {
                                if (!TeclaPulsada.Equals(ServiceHey.Response.Esperando))
                                {
                                    VisibilityRespuestaFreeText = System.Windows.Visibility.Visible;
                                    imagenRespuestaFreeText = "/Resources/oops.png";
                                    VisibilityRespuestaTextoFreeText = System.Windows.Visibility.Visible;
                                    respuestaCorrectaFreeText = (string)Application.Current.Resources["respuestaFreeText"] + " " + respuestaProfesor;
                                    SignalRManager.Instance.Score = 0;
                                    SignalRManager.Instance.EstadoRespuesta = (string)Application.Current.Resources["respuestaIncorrecta"];
                                    SignalRManager.Instance.Respuesta = false;
                                }
                                else
                                {
                                    VisibilityRespuestaFreeText = System.Windows.Visibility.Hidden;
                                    imagenRespuestaFreeText = "";
                                    VisibilityRespuestaTextoFreeText = System.Windows.Visibility.Hidden;
                                    respuestaCorrectaFreeText = "";
                                }
                            }
                        }
                        else if (e.Question.checkMayus && !e.Question.checkTildes)
                        {
                            // Case counts and accents do not. Both sides lose their accents and
                            // are compared with the current culture, so "Cancion" matches
                            // "Canción" but "cancion" does not.
                            if (removeTildes(respuestaProfesor).Equals(removeTildes(respuestaAlumno), StringComparison.CurrentCulture))
                            {
                                VisibilityRespuestaFreeText = System.Windows.Visibility.Visible;
                                imagenRespuestaFreeText = "/Resources/ok.png";
                                SignalRManager.Instance.Score = 1;
                                SignalRManager.Instance.EstadoRespuesta = (string)Application.Current.Resources["respuestaCorrecta"];
                                SignalRManager.Instance.Respuesta = true;
                            }
                            else
                            {
                                if (!TeclaPulsada.Equals(ServiceHey.Response.Esperando))
                                {
                                    VisibilityRespuestaFreeText = System.Windows.Visibility.Visible;
                                    imagenRespuestaFreeText = "/Resources/oops.png";
                                    VisibilityRespuestaTextoFreeText = System.Windows.Visibility.Visible;
                                    respuestaCorrectaFreeText = (string)Application.Current.Resources["respuestaFreeText"] + " " + respuestaProfesor;
                                    SignalRManager.Instance.Score = 0;
                                    SignalRManager.Instance.EstadoRespuesta = (string)Application.Current.Resources["respuestaIncorrecta"];
                                    SignalRManager.Instance.Respuesta = false;
                                }
                                else
                                {
                                    VisibilityRespuestaFreeText = System.Windows.Visibility.Hidden;
                                    imagenRespuestaFreeText = "";
                                    VisibilityRespuestaTextoFreeText = System.Windows.Visibility.Hidden;
                                    respuestaCorrectaFreeText = "";
                                }
                            }
                        }
                        else if (e.Question.checkMayus && e.Question.checkTildes)
                        {
                            // Both case and accents count: a culture-sensitive, case-sensitive
                            // comparison of the two normalized texts.
                            if (respuestaProfesor.Equals(respuestaAlumno, StringComparison.CurrentCulture))
                            {
                                VisibilityRespuestaFreeText = System.Windows.Visibility.Visible;
                                imagenRespuestaFreeText = "/Resources/ok.png";
                                SignalRManager.Instance.Score = 1;
                                SignalRManager.Instance.EstadoRespuesta = (string)Application.Current.Resources["respuestaCorrecta"];
                                SignalRManager.Instance.Respuesta = true;
                            }
                            else
                            {
                                if (!TeclaPulsada.Equals(ServiceHey.Response.Esperando))
                                {
                                    VisibilityRespuestaFreeText = System.Windows.Visibility.Visible;
                                    imagenRespuestaFreeText = "/Resources/oops.png";
                                    VisibilityRespuestaTextoFreeText = System.Windows.Visibility.Visible;
                                    respuestaCorrectaFreeText = (string)Application.Current.Resources["respuestaFreeText"] + " " + respuestaProfesor;
                                    SignalRManager.Instance.Score = 0;
                                    SignalRManager.Instance.EstadoRespuesta = (string)Application.Current.Resources["respuestaIncorrecta"];
                                    SignalRManager.Instance.Respuesta = false;
                                }
                                else
                                {
                                    VisibilityRespuestaFreeText = System.Windows.Visibility.Hidden;
                                    imagenRespuestaFreeText = "";
                                    VisibilityRespuestaTextoFreeText = System.Windows.Visibility.Hidden;
                                    respuestaCorrectaFreeText = "";
                                }
                            }
                        }
                        break;
                    // Semaphore answers are not graded, and no score is written.
                    case Question.Request.semaphore:
                        break;
                    case Question.Request.abcd:
                        // The held key matches the teacher's answer: the right box gets its
                        // acierto image.
                        if (TeclaPulsada.Equals(e.Question.response))
                        {
                            VisibilityRespuestasGratificacion = System.Windows.Visibility.Visible;
                            switch (e.Question.response)
                            {
                                case ServiceHey.Response.Letter_a:
                                    imagenRespuestaCorrectaA = "/Resources/cajaa_acierto.png";
                                    break;
                                case ServiceHey.Response.Letter_b:
                                    imagenRespuestaCorrectaB = "/Resources/cajab_acierto.png";
                                    break;
                                case ServiceHey.Response.Letter_c:
                                    imagenRespuestaCorrectaC = "/Resources/cajac_acierto.png";
                                    break;
                                case ServiceHey.Response.Letter_d:
                                    imagenRespuestaCorrectaD = "/Resources/cajad_acierto.png";
                                    break;
                                case ServiceHey.Response.Letter_e:
                                    imagenRespuestaCorrectaE = "/Resources/cajae_acierto.png";
                                    break;
                            }
                            // Right-answer result for SignalRManager. The empty-option collapse
                            // from the wrong path is not applied here.
                            SignalRManager.Instance.Score = 1;
                            SignalRManager.Instance.EstadoRespuesta = (string)Application.Current.Resources["respuestaCorrecta"];
                            SignalRManager.Instance.Respuesta = true;
                        }
                        else
                        {
                            // The panel is shown before the check for a held key. The no-key
                            // branch below hides it again.
                            VisibilityRespuestasGratificacion = System.Windows.Visibility.Visible;
                            // Example: Letter_c held, answer Letter_a. Box C shows cajac_fallo,
                            // box A shows cajaa_pisada and blinks if option A has text, Score
                            // becomes 0, and options with empty text collapse. A held key that is
                            // not a letter, such as ProcedureCompleted, matches no case in the
                            // first switch, so only the right box is marked.
                            if (!TeclaPulsada.Equals(ServiceHey.Response.Esperando))
                            {
                                switch (TeclaPulsada)
                                {
                                    case ServiceHey.Response.Letter_a:
                                        imagenRespuestaCorrectaA = "/Resources/cajaa_fallo.png";
                                        break;
                                    case ServiceHey.Response.Letter_b:
                                        imagenRespuestaCorrectaB = "/Resources/cajab_fallo.png";
                                        break;
                                    case ServiceHey.Response.Letter_c:
                                        imagenRespuestaCorrectaC = "/Resources/cajac_fallo.png";
                                        break;
                                    case ServiceHey.Response.Letter_d:
                                        imagenRespuestaCorrectaD = "/Resources/cajad_fallo.png";
                                        break;
                                    case ServiceHey.Response.Letter_e:
                                        imagenRespuestaCorrectaE = "/Resources/cajae_fallo.png";
                                        break;

                                }

                                switch (e.Question.response)
                                {
                                    case ServiceHey.Response.Letter_a:
                                        // A right answer whose option text is empty is neither
                                        // marked nor blinked. A to E must not be null, because
                                        // Equals is called on them.
                                        if (!e.Question.A.Equals(""))
                                        {
                                            imagenRespuestaCorrectaA = "/Resources/cajaa_pisada.png";
                                            BlinckA = true;
                                        }

                                        break;
                                    case ServiceHey.Response.Letter_b:
                                        if (!e.Question.B.Equals(""))
                                        {
                                            imagenRespuestaCorrectaB = "/Resources/cajab_pisada.png";
                                            BlinckB = true;
                                        }

                                        break;
                                    case ServiceHey.Response.Letter_c:
                                        if (!e.Question.C.Equals(""))
                                        {
                                            imagenRespuestaCorrectaC = "/Resources/cajac_pisada.png";
                                            BlinckC = true;
                                        }

                                        break;
                                    case ServiceHey.Response.Letter_d:
                                        if (!e.Question.D.Equals(""))
                                        {
                                            imagenRespuestaCorrectaD = "/Resources/cajad_pisada.png";
                                            BlinckD = true;
                                        }

                                        break;
                                    case ServiceHey.Response.Letter_e:
                                        if (!e.Question.E.Equals(""))
                                        {
                                            imagenRespuestaCorrectaE = "/Resources/cajae_pisada.png";
                                            BlinckE = true;
                                        }

                                        break;
                                }
                                SignalRManager.Instance.Score = 0;
                                SignalRManager.Instance.EstadoRespuesta = (string)Application.Current.Resources["respuestaIncorrecta"];
                                SignalRManager.Instance.Respuesta = false;
                                
                                    // The same empty-text rule as on question arrival: an option
                                    // without text is collapsed.
                                    if (e.Question.A.Equals("")) {
                                        VisibilityA = System.Windows.Visibility.Collapsed;
                                    }
                                if (e.Question.B.Equals(""))
                                {
                                    VisibilityB = System.Windows.Visibility.Collapsed;
                                }
                                if (e.Question.C.Equals(""))
                                {
                                    VisibilityC = System.Windows.Visibility.Collapsed;
                                }
                                if (e.Question.D.Equals(""))
                                {
                                    VisibilityD = System.Windows.Visibility.Collapsed;
                                }
                                if (e.Question.E.Equals(""))
                                {
                                    VisibilityE = System.Windows.Visibility.Collapsed;
                                }

                            }
                            else
                            {
                                // No key held, so no grade is shown. The boxes return to neutral,
                                // the panel is hidden and SignalRManager keeps its previous score.
                                imagenRespuestaCorrectaA = "/Resources/cajaa_sinpisar.png";
                                imagenRespuestaCorrectaB = "/Resources/cajab_sinpisar.png";
                                imagenRespuestaCorrectaC = "/Resources/cajac_sinpisar.png";
                                imagenRespuestaCorrectaD = "/Resources/cajad_sinpisar.png";
                                imagenRespuestaCorrectaE = "/Resources/cajae_sinpisar.png";
                                VisibilityRespuestasGratificacion = System.Windows.Visibility.Hidden;
                            }
                        }

                        break;
                    case Question.Request.yes_no:
                        // Yes/no grading marks only the held key's box: ok when it matches, oops
                        // when it does not. The right answer is not shown after a miss.
                        if (TeclaPulsada.Equals(e.Question.response))
                        {
                            switch (e.Question.response)
                            {
                                case ServiceHey.Response.Letter_Yes:
                                    VisibilityYesRespuesta = System.Windows.Visibility.Visible;
                                    imagenYesRespuesta = "/Resources/ok.png";
                                    break;
                                case ServiceHey.Response.Letter_No:
                                    VisibilityNoRespuesta = System.Windows.Visibility.Visible;
                                    imagenNoRespuesta = "/Resources/ok.png";
                                    break;
                            }
                            SignalRManager.Instance.Score = 1;
                            SignalRManager.Instance.EstadoRespuesta = (string)Application.Current.Resources["respuestaCorrecta"];
                            SignalRManager.Instance.Respuesta = true;
                        }
                        else
                        {
                            if (!TeclaPulsada.Equals(ServiceHey.Response.Esperando))
                            {
                                switch (TeclaPulsada)
                                {
                                    case ServiceHey.Response.Letter_Yes:
                                        VisibilityYesRespuesta = System.Windows.Visibility.Visible;
                                        imagenYesRespuesta = "/Resources/oops.png";
                                        break;
                                    case ServiceHey.Response.Letter_No:
                                        VisibilityNoRespuesta = System.Windows.Visibility.Visible;
                                        imagenNoRespuesta = "/Resources/oops.png";
                                        break;
                                }
                                SignalRManager.Instance.Score = 0;
                                SignalRManager.Instance.EstadoRespuesta = (string)Application.Current.Resources["respuestaIncorrecta"];
                                SignalRManager.Instance.Respuesta = false;
                            }
                            else
                            {
                                // No key held: both marks are hidden and no score is written.
                                VisibilityYesRespuesta = System.Windows.Visibility.Hidden;
                                VisibilityNoRespuesta = System.Windows.Visibility.Hidden;
                            }
                        }

                        break;
                    // Both valuation types are graded by plain equality with no held-key check.
                    // With no key held, Esperando differs from the answer and Score 0 is written,
                    // unlike the other types, which leave the score alone.
                    case Question.Request.numValoration:
                    case Question.Request.emojiValoration:
                        if (TeclaPulsada.Equals(e.Question.response))
                        { 
                            SignalRManager.Instance.Score = 1;
                            SignalRManager.Instance.EstadoRespuesta = (string)Application.Current.Resources["respuestaCorrecta"];
                            SignalRManager.Instance.Respuesta = true;
                        }
                        else
                        {
                            SignalRManager.Instance.Score = 0;
                            SignalRManager.Instance.EstadoRespuesta = (string)Application.Current.Resources["respuestaIncorrecta"];
                            SignalRManager.Instance.Respuesta = false;
                        }
                        break;
                }
            }
            else if (e.tipoEvento == SignalR_EventArgs.TypeEvent.question)
            {
                // New question: reload the background, unblock the buttons and clear all five
                // option texts before the per-type setup. TeclaPulsada is not reset here;
                // cleanQuestion resets it.
                preguntaFondo = (ImageBrush)Application.Current.FindResource("textBoxPregunta");
                SignalRManager.Instance.bloquearBotones = false;
                respuestaA = "";
                respuestaB = "";
                respuestaC = "";
                respuestaD = "";
                respuestaE = "";
                switch (e.Question.type)
                {
                    case Question.Request.semaphore:
                        VisibilidadSemaphore = false;
                        PreguntaSemaphore = e.Question.request;

                        // The share panel is shown only for semaphore questions.
                        VisibilitySharePregunta = System.Windows.Visibility.Visible;
                        break;
                    case Question.Request.abcd:
                        // Every option is first made visible and then collapsed again if its text
                        // is empty. The texts of the present options are copied into respuestaA to
                        // respuestaE.
                        VisibilidadABCDE = System.Windows.Visibility.Hidden;
                        VisibilidadGridRespuestasABCDE = true;
                        VisibilidadGridABCDE = false;

                        VisibilityA = System.Windows.Visibility.Visible;
                        VisibilityB = System.Windows.Visibility.Visible;
                        VisibilityC = System.Windows.Visibility.Visible;
                        VisibilityD = System.Windows.Visibility.Visible;
                        VisibilityE = System.Windows.Visibility.Visible;
                        PreguntaABCDE = e.Question.request;
                        imagenRespuestaCorrectaA = "/Resources/cajaa_sinpisar.png";
                        imagenRespuestaCorrectaB = "/Resources/cajab_sinpisar.png";
                        imagenRespuestaCorrectaC = "/Resources/cajac_sinpisar.png";
                        imagenRespuestaCorrectaD = "/Resources/cajad_sinpisar.png";
                        imagenRespuestaCorrectaE = "/Resources/cajae_sinpisar.png";
                        VisibilityRespuestasGratificacion = System.Windows.Visibility.Hidden;
                        BlinckA = false;
                        BlinckB = false;
                        BlinckC = false;
                        BlinckD = false;
                        BlinckE = false;
                        if (e.Question.A.Equals(""))
                        {
                            VisibilityA = System.Windows.Visibility.Collapsed;
                        }else
                        {
                            respuestaA = e.Question.A;
                        }
                        if (e.Question.B.Equals(""))
                        {
                            VisibilityB = System.Windows.Visibility.Collapsed;
                        }
                        else
                        {
                            respuestaB = e.Question.B;
                        }
                        if (e.Question.C.Equals(""))
                        {
                            VisibilityC = System.Windows.Visibility.Collapsed;
                        }
                        else
                        {
                            respuestaC = e.Question.C;
                        }
                        if (e.Question.D.Equals(""))
                        {
                            VisibilityD = System.Windows.Visibility.Collapsed;
                        }
                        else
                        {
                            respuestaD = e.Question.D;
                        }
                        if (e.Question.E.Equals(""))
                        {
                            VisibilityE = System.Windows.Visibility.Collapsed;
                        }
                        else
                        {
                            respuestaE = e.Question.E;
                        }
                        break;
                    case Question.Request.yes_no:
                        Visibilidad = System.Windows.Visibility.Hidden;
                        PreguntaYesNo = e.Question.request;
                        imagenYesRespuesta = "/Resources/yes_sinpisar.png";
                        imagenNoRespuesta = "/Resources/no_sinpisar.png";
                        VisibilityYesRespuesta = System.Windows.Visibility.Hidden;
                        VisibilityNoRespuesta = System.Windows.Visibility.Hidden;
                        break;
                    case Question.Request.freeText:
                        // The text box is emptied and re-enabled for a fresh answer, and the marks
                        // from the previous free-text grade are cleared.
                        TextoLibre = "";
                        VisibilidadFreeText = false;
                        PreguntaFreeText = e.Question.request;
                        IsEnabledTextoLibre = true;
                        VisibilityRespuestaFreeText = System.Windows.Visibility.Hidden;
                        imagenRespuestaFreeText = "";
                        VisibilityRespuestaTextoFreeText = System.Windows.Visibility.Hidden;
                        respuestaCorrectaFreeText = "";
                        break;
                    case Question.Request.emojiValoration:

                        // Emoji and number valuation share PreguntaEmoji. They differ only in
                        // which grid stays on and in that grid's margin.
                        VisibilidadEmoji = false;
                        PreguntaEmoji = e.Question.request;
                        VisibilidadGridEmojis = true;
                        VisibilidadGridNumeros = false;
                        MarginEmojis = new Thickness(0, -160, 0, 0);
                        break;
                    case Question.Request.numValoration:

                        VisibilidadEmoji = false;
                        PreguntaEmoji = e.Question.request;
                        VisibilidadGridEmojis = false;
                        VisibilidadGridNumeros = true;
                        MarginNumeros = new Thickness(0, 25, 0, 0);
                        break;
                }
            }
            else if (e.tipoEvento == SignalR_EventArgs.TypeEvent.cleanQuestion)
            {
                // Clean: every panel goes back to the esperandoPregunta text, the buttons are
                // blocked, the held key is released and every grade mark and blink is reset.
                VisibilidadGridEmojis = true;
                VisibilidadGridNumeros = true;
                MarginEmojis = new Thickness(0, 0, 0, 0);
                MarginNumeros = new Thickness(0, 0, 0, 0);
                preguntaFondo = (ImageBrush)Application.Current.FindResource("textBoxPregunta");
                VisibilidadSemaphore = false;
                PreguntaSemaphore = (string)Application.Current.Resources["esperandoPregunta"];
                VisibilidadABCDE = System.Windows.Visibility.Hidden;
                PreguntaABCDE = (string)Application.Current.Resources["esperandoPregunta"];
                Visibilidad = System.Windows.Visibility.Hidden;
                PreguntaYesNo = (string)Application.Current.Resources["esperandoPregunta"];
                VisibilidadEmoji = false;
                PreguntaEmoji = (string)Application.Current.Resources["esperandoPregunta"];
                VisibilidadFreeText = false;
                PreguntaFreeText = (string)Application.Current.Resources["esperandoPregunta"];
                // bloquearBotones is true from here on, so the ChangeOption call below stops at
                // its first check. Only the TeclaPulsada reset takes effect, and this handler does
                // not repaint the board.
                SignalRManager.Instance.bloquearBotones = true;
                IsEnabledTextoLibre = false;
                TextoLibre = "";
                TeclaPulsada = ServiceHey.Response.Esperando;
                ChangeOption(TeclaPulsada);
                VisibilitySharePregunta = System.Windows.Visibility.Hidden;
                VisibilityRespuestasGratificacion = System.Windows.Visibility.Hidden;
                imagenRespuestaCorrectaA = "/Resources/cajaa_sinpisar.png";
                imagenRespuestaCorrectaB = "/Resources/cajab_sinpisar.png";
                imagenRespuestaCorrectaC = "/Resources/cajac_sinpisar.png";
                imagenRespuestaCorrectaD = "/Resources/cajad_sinpisar.png";
                imagenRespuestaCorrectaE = "/Resources/cajae_sinpisar.png";
                BlinckA = false;
                BlinckB = false;
                BlinckC = false;
                BlinckD = false;
                BlinckE = false;
                imagenYesRespuesta = "/Resources/yes_sinpisar.png";
                imagenNoRespuesta = "/Resources/no_sinpisar.png";
                VisibilityYesRespuesta = System.Windows.Visibility.Hidden;
                VisibilityNoRespuesta = System.Windows.Visibility.Hidden;
                VisibilityRespuestaFreeText = System.Windows.Visibility.Hidden;
                imagenRespuestaFreeText = "";
                VisibilityRespuestaTextoFreeText = System.Windows.Visibility.Hidden;
                respuestaCorrectaFreeText = "";
            }
            else if (e.tipoEvento == SignalR_EventArgs.TypeEvent.conectivity)
            {
                // Only a class connection is handled; when ConectadoClase is false the screen is
                // left as it is. Buttons stay blocked until the first question event unblocks
                // them.
                if (e.ConectadoClase)
                {
                    preguntaFondo = (ImageBrush)Application.Current.FindResource("textBoxPregunta");
                    VisibilidadSemaphore = false;
                    PreguntaSemaphore = (string)Application.Current.Resources["esperandoPregunta"];
                    VisibilidadABCDE = System.Windows.Visibility.Hidden;
                    PreguntaABCDE = (string)Application.Current.Resources["esperandoPregunta"];
                    Visibilidad = System.Windows.Visibility.Hidden;
                    PreguntaYesNo = (string)Application.Current.Resources["esperandoPregunta"];
                    VisibilidadEmoji = false;
                    PreguntaEmoji = (string)Application.Current.Resources["esperandoPregunta"];
                    VisibilidadFreeText = false;
                    PreguntaFreeText = (string)Application.Current.Resources["esperandoPregunta"];
                    SignalRManager.Instance.bloquearBotones = true;
                    IsEnabledTextoLibre = false;
                    TextoLibre = "";
                    // The text box moves down by 80 while in class, and disconnect puts it back to
                    // zero.
                    MarginTextoLibre = new Thickness(0, 80, 0, 0);
                }
            }
            else if (e.tipoEvento == SignalR_EventArgs.TypeEvent.disconnect)
            {
                // Disconnect leaves class mode with the buttons unblocked and the text box
                // enabled, so keys work without a teacher. The question texts and TeclaPulsada are
                // left as they were.
                VisibilidadSemaphore = false;
                VisibilidadABCDE = System.Windows.Visibility.Hidden;
                Visibilidad = System.Windows.Visibility.Hidden;
                VisibilidadEmoji = false;
                VisibilidadFreeText = false;
                IsEnabledTextoLibre = true;
                VisibilidadGridEmojis = true;
                VisibilidadGridNumeros = true;
                MarginEmojis = new Thickness(0, 0, 0, 0);
                MarginNumeros = new Thickness(0, 0, 0, 0);
                MarginTextoLibre = new Thickness(0, 0, 0, 0);
                SignalRManager.Instance.bloquearBotones = false;
                TextoLibre = "";
                VisibilitySharePregunta = System.Windows.Visibility.Hidden;
                imagenRespuestaCorrectaA = "/Resources/cajaa_sinpisar.png";
                imagenRespuestaCorrectaB = "/Resources/cajab_sinpisar.png";
                imagenRespuestaCorrectaC = "/Resources/cajac_sinpisar.png";
                imagenRespuestaCorrectaD = "/Resources/cajad_sinpisar.png";
                imagenRespuestaCorrectaE = "/Resources/cajae_sinpisar.png";
                BlinckA = false;
                BlinckB = false;
                BlinckC = false;
                BlinckD = false;
                BlinckE = false;
                VisibilityRespuestasGratificacion = System.Windows.Visibility.Hidden;
                imagenYesRespuesta = "/Resources/yes_sinpisar.png";
                imagenNoRespuesta = "/Resources/no_sinpisar.png";
                VisibilityYesRespuesta = System.Windows.Visibility.Hidden;
                VisibilityNoRespuesta = System.Windows.Visibility.Hidden;
                VisibilityRespuestaFreeText = System.Windows.Visibility.Hidden;
                imagenRespuestaFreeText = "";
                VisibilityRespuestaTextoFreeText = System.Windows.Visibility.Hidden;
                respuestaCorrectaFreeText = "";
            }
        }

        /// <summary>
        /// Entry point for key presses. It does nothing while SignalRManager blocks buttons or when
        /// the parameter is null. The parameter must be a boxed ServiceHey.Response, because any
        /// other type makes the cast throw.
        /// </summary>
        private void ChangeOption(Object parameter)
        {
            if (!SignalRManager.Instance.bloquearBotones)
            {
                if (parameter != null)
                {
                    TeclaPulsada = (ServiceHey.Response)parameter;
                    // PaintOption gets the resulting TeclaPulsada, not the parameter, so pressing
                    // the held key again passes Esperando and clears the board.
                    PaintOption(TeclaPulsada);
                }
            }

        }

        /// <summary>
        /// In exam mode, an answer key, or a sent text once the marquee is finished, opens the
        /// modal exam dialog instead of drawing. Anything else, or a key that arrives while the
        /// dialog is already open, goes through GetPathToRepaintTeclaPulsada.
        /// </summary>
        public void PaintOption(ServiceHey.Response respuesta)
        {
            Debug.WriteLine(respuesta);
            if ( !timerExamen && ModoExamen && (respuesta == ServiceHey.Response.Letter_a || respuesta == ServiceHey.Response.Letter_b ||
                    respuesta == ServiceHey.Response.Letter_c || respuesta == ServiceHey.Response.Letter_d || respuesta == ServiceHey.Response.Letter_e ||
                    respuesta == ServiceHey.Response.Letter_Yes || respuesta == ServiceHey.Response.Letter_No || (respuesta == ServiceHey.Response.ProcedureCompleted && EstadoTexto == ServiceHey.State.finished)) )
            {
                timerExamen = true;

                // ShowDialog blocks until the dialog closes, and timerExamen is cleared only after
                // that. In this path nothing is sent, logged or drawn by this method itself.
                ExamModeDialogModal dialogContent = new ExamModeDialogModal(MainWindow.MainWindowObject, respuesta);
                dialogContent.ShowDialog();
                timerExamen = false;

            }
            else
            {
                

                Thread thread = null;

                // The path comes from respuesta, but the send, the log and the image thread inside
                // GetPathToRepaintTeclaPulsada follow the TeclaPulsada property. Every caller here
                // passes TeclaPulsada, and then that method has already logged and drawn it; only
                // another key is logged and drawn below.
                string path = GetPathToRepaintTeclaPulsada(respuesta);

                if (respuesta != ServiceHey.Response.Esperando && !respuesta.Equals(TeclaPulsada))
                {
                    // -1 is stored when no question id is attached.
                    int questionID = -1;
                    if (!respuesta.Equals(ServiceHey.Response.ProcedureCompleted))
                    {
                        BBDD.Instance.InsertRespuesta(respuesta, false, questionID);
                        thread = new Thread(delegate () {
                            servicio.CargarImagen(path);

                        });
                    }
                    else
                    {
                        if (EstadoTexto.Equals(ServiceHey.State.finished))
                        {
                            // ProcedureCompleted carries the typed text into the log.
                            BBDD.Instance.InsertRespuesta(respuesta, _textoLibre, false, questionID);
                            bool arabe = false;
                            // The language setting ".ar" becomes the flag passed to the text
                            // scroll.
                            if (NorneTo.Properties.Settings.Default.Language.Equals(".ar"))
                            {
                                arabe = true;
                            }
                            thread = new Thread(delegate () {
                                servicio.CargarTextoConAlgoritmo(_textoLibre, 0, true,arabe,-1);
                            });
                        }
                        else
                        {
                            // While a text is still scrolling, another ProcedureCompleted stops
                            // the animation instead of scrolling again. The board is then emptied,
                            // or redrawn with a raised request flag.
                            thread = new Thread(delegate () {
                                servicio.PararAnimacion();
                                VaciarBackLEDEDU();
                            });

                        }
                    }
                    thread.Start();
                }
            }
        }

        /// <summary>
        /// Maps a key to its board image and returns that path; a key with no mapping, such as
        /// ProcedureCompleted, gives "". Esperando calls VaciarBackLEDEDU instead. The second half
        /// works on TeclaPulsada, not the argument: it sends the held key as the answer, logs it
        /// and starts a drawing or text thread.
        /// </summary>
        private string GetPathToRepaintTeclaPulsada(ServiceHey.Response respuesta)
        {
            Thread thread;
            string path = "";
            switch (respuesta)
            {
                case ServiceHey.Response.Letter_a:
                    path = MainWindow.ApplicationExePath + "\\images\\escuela\\letra_a.bmp";
                    break;
                case ServiceHey.Response.Letter_b:
                    path = MainWindow.ApplicationExePath + "\\images\\escuela\\letra_b.bmp";
                    break;
                case ServiceHey.Response.Letter_c:
                    path = MainWindow.ApplicationExePath + "\\images\\escuela\\letra_c.bmp";
                    break;
                case ServiceHey.Response.Letter_d:
                    path = MainWindow.ApplicationExePath + "\\images\\escuela\\letra_d.bmp";
                    break;
                case ServiceHey.Response.Letter_e:
                    path = MainWindow.ApplicationExePath + "\\images\\escuela\\letra_e.bmp";
                    break;
                case ServiceHey.Response.Letter_Yes:
                    path = MainWindow.ApplicationExePath + "\\images\\escuela\\si.bmp";
                    break;
                case ServiceHey.Response.Letter_No:
                    path = MainWindow.ApplicationExePath + "\\images\\escuela\\no.bmp";
                    break;

                //BOTONES SEMAFORO
                case ServiceHey.Response.SemaphoreOn:
                    path = MainWindow.ApplicationExePath + "\\images\\escuela\\semaforo_rojo.bmp";
                    break;
                case ServiceHey.Response.SemaphoreWait:
                    path = MainWindow.ApplicationExePath + "\\images\\escuela\\semaforo_ambar.bmp";
                    break;
                case ServiceHey.Response.Semaphore_Green:
                    path = MainWindow.ApplicationExePath + "\\images\\escuela\\semaforo_verde.bmp";
                    break;

                //Freetext
                case ServiceHey.Response.Share:
                    path = MainWindow.ApplicationExePath + "\\images\\escuela\\compartir.bmp";
                    break;

                //Numvaloration

                case ServiceHey.Response.Letter_0:
                    path = MainWindow.ApplicationExePath + "\\images\\escuela\\numero_0.bmp";
                    break;
                case ServiceHey.Response.Letter_1:
                    path = MainWindow.ApplicationExePath + "\\images\\escuela\\numero_1.bmp";
                    break;

                case ServiceHey.Response.Letter_2:
                    path = MainWindow.ApplicationExePath + "\\images\\escuela\\numero_2.bmp";
                    break;

                case ServiceHey.Response.Letter_3:
                    path = MainWindow.ApplicationExePath + "\\images\\escuela\\numero_3.bmp";
                    break;

                case ServiceHey.Response.Letter_4:
                    path = MainWindow.ApplicationExePath + "\\images\\escuela\\numero_4.bmp";
                    break;

                case ServiceHey.Response.Letter_5:
                    path = MainWindow.ApplicationExePath + "\\images\\escuela\\numero_5.bmp";
                    break;

                case ServiceHey.Response.Letter_6:
                    path = MainWindow.ApplicationExePath + "\\images\\escuela\\numero_6.bmp";
                    break;

                case ServiceHey.Response.Letter_7:
                    path = MainWindow.ApplicationExePath + "\\images\\escuela\\numero_7.bmp";
                    break;

                case ServiceHey.Response.Letter_8:
                    path = MainWindow.ApplicationExePath + "\\images\\escuela\\numero_8.bmp";
                    break;

                case ServiceHey.Response.Letter_9:
                    path = MainWindow.ApplicationExePath + "\\images\\escuela\\numero_9.bmp";
                    break;

                case ServiceHey.Response.Letter_10:
                    path = MainWindow.ApplicationExePath + "\\images\\escuela\\numero_10.bmp";
                    break;

                //Emojivaloration
                case ServiceHey.Response.Emoji_Happy:
                    path = MainWindow.ApplicationExePath + "\\images\\escuela\\emociones_alegre2.bmp";
                    break;
                case ServiceHey.Response.Emoji_Smile:
                    path = MainWindow.ApplicationExePath + "\\images\\escuela\\emociones_contento2.bmp";
                    break;
                case ServiceHey.Response.Emoji_Neutral:
                    path = MainWindow.ApplicationExePath + "\\images\\escuela\\emociones_neutro2.bmp";
                    break;
                case ServiceHey.Response.Emoji_Wow:
                    path = MainWindow.ApplicationExePath + "\\images\\escuela\\emociones_sorpresa2.bmp";
                    break;
                case ServiceHey.Response.Emoji_Ugh:
                    path = MainWindow.ApplicationExePath + "\\images\\escuela\\emociones_disgusto2.bmp";
                    break;  
                case ServiceHey.Response.Emoji_Sad:
                    path = MainWindow.ApplicationExePath + "\\images\\escuela\\emociones_triste2.bmp";
                    break;

                // The request keys also have images here, for when one of them is passed through
                // ChangeOption as the held key.
                case ServiceHey.Response.procedure_6:
                    path = MainWindow.ApplicationExePath + "\\images\\escuela\\manita2.bmp";
                    break;
                case ServiceHey.Response.procedure_8:
                    path = MainWindow.ApplicationExePath + "\\images\\escuela\\toilet.bmp";
                    break;
                case ServiceHey.Response.procedure_7:
                    path = MainWindow.ApplicationExePath + "\\images\\escuela\\slow.bmp";
                    break;
                // Esperando clears or redraws the board through VaciarBackLEDEDU and leaves the
                // path empty, so callers start no second drawing thread.
                case ServiceHey.Response.Esperando:
                    VaciarBackLEDEDU();
                    break;

            }



            // Nothing more happens with no key held. Example: Letter_b held during a question. The
            // answer is sent with the question's id, the buttons block, Letter_b is logged with
            // that id and letra_b.bmp is drawn.
            if (!TeclaPulsada.Equals(ServiceHey.Response.Esperando))
            {
                int questionID = -1;
                // procedure_6, the hand request, is never sent as an answer. Outside a question,
                // questionID stays -1.
                if (SignalRManager.Instance.preguntaEnCurso && !TeclaPulsada.Equals(ServiceHey.Response.procedure_6))
                {
                    SignalRManager.Instance.preguntaRespondida = true;
                    questionID = SignalRManager.Instance.question.questionID;
                    // Free-text questions send TextoLibre with the key; every other type sends
                    // null.
                    SignalRManager.Instance.SendResponseObject(SignalRManager.Instance.question, TeclaPulsada, SignalRManager.Instance.question.type == Question.Request.freeText ? TextoLibre : null);
                    // Blocking after the send allows one answer per question. The next question
                    // event unblocks the buttons, and disconnect does too.
                    SignalRManager.Instance.bloquearBotones = true;
                    IsEnabledTextoLibre = false;
                }
                if (!TeclaPulsada.Equals(ServiceHey.Response.ProcedureCompleted))
                {
                    BBDD.Instance.InsertRespuesta(TeclaPulsada, false, questionID);
                    thread = new Thread(delegate () {
                        servicio.CargarImagen(path);

                    });
                }
                else
                {
                    // EstadoTexto finished means no text is scrolling, so the typed text is logged
                    // and scrolled. Here the Arabic flag is computed inline from the ".ar"
                    // setting.
                    if (EstadoTexto.Equals(ServiceHey.State.finished))
                    {
                        
                        BBDD.Instance.InsertRespuesta(TeclaPulsada, _textoLibre, false, questionID);
                        Color color = StringColorAlgorithm.GetColor(_textoLibre);

                        thread = new Thread(delegate () {
                            servicio.CargarTextoConAlgoritmo(_textoLibre, 0, true,NorneTo.Properties.Settings.Default.Language == ".ar", -1);
                        });
                    }
                    else
                    {

                        thread = new Thread(delegate () {
                            servicio.PararAnimacion();
                            VaciarBackLEDEDU();
                        });

                    }
                }
                // Every branch above assigns thread before this line.
                thread.Start();
            }

            return path;
        }

        /// <summary>
        /// Only raises the TeclaPulsada notification again so bindings reread the held key; no
        /// state changes.
        /// </summary>
        private void Reload(object parameter)
        {
            RaisePropertyChanged("TeclaPulsada");
        }

        /// <summary>
        /// Normalizes the typed text, for example "  hola   mundo " to "hola mundo", and stores it
        /// in TextoLibre before the press, so the send and the scroll read the final text.
        /// ProcedureCompleted is pressed only when text is left. A null parameter makes ToString
        /// throw.
        /// </summary>
        private void SendText(object parameter)
        {
            TextoLibre = Regex.Replace(parameter.ToString(), @"\s+", " ").Trim();
            if (TextoLibre.Length > 0) ChangeOption(ServiceHey.Response.ProcedureCompleted);
        }

        /// <summary>
        /// Flips the hand request and then reports the new state to the teacher. A null parameter
        /// does nothing, and the flip is not gated by bloquearBotones.
        /// </summary>
        private void PedirVezMethod(Object parameter)
        {
            if (parameter != null)
            {
                PedirVez = !PedirVez;

                SignalRManager.Instance.sendNotificationToTeacher(1, PedirVez);
            }
        }
        /// <summary>
        /// Flips the toilet request when a parameter is given. No teacher notification is sent from
        /// here.
        /// </summary>
        private void IrBanoMethod(Object parameter)
        {
            if (parameter != null)
            {
                IrBano = !IrBano;
            }
        }
        /// <summary>
        /// Flips the slow request when a parameter is given, with the same exclusion handled by the
        /// setter.
        /// </summary>
        private void MasDespacioMethod(Object parameter)
        {
            if (parameter != null)
            {
                MasDespacio = !MasDespacio;
            }
        }

        private void servicio_CallAlertFreeAnswer(object sender, BackLEDEventArgs e)
        {
            // A None report is skipped, so EstadoTexto keeps the last real marquee state.
            if (!e.stateMarquesina.Equals(ServiceHey.State.None))
            {
                EstadoTexto = e.stateMarquesina;
                RaisePropertyChanged("EstadoTexto");
            }
        }

        /// <summary>
        /// Empties the board unless a request flag is raised. A raised flag's image is drawn
        /// instead, checked in the order hand, toilet, slow. The method returns at once, because
        /// the work runs on a new thread, and it is also called from the stop-animation threads.
        /// </summary>
        public void VaciarBackLEDEDU()
        {
            Thread thread;
            if (PedirVez)//Capta Atencion
            {
                string auxPath = MainWindow.ApplicationExePath + "\\images\\escuela\\manita2.bmp";
                thread = new Thread(delegate ()
                {
                    servicio.CargarImagen(auxPath);

                });
                thread.Start();
            }
            else if (IrBano)//toilet
            {
                string auxPath = MainWindow.ApplicationExePath + "\\images\\escuela\\toilet.png";
                thread = new Thread(delegate ()
                {
                    servicio.CargarImagen(auxPath);
                });
                thread.Start();
            }
            else if (MasDespacio)//slow
            {
                string auxPath = MainWindow.ApplicationExePath + "\\images\\escuela\\slow.png";
                thread = new Thread(delegate ()
                {
                    servicio.CargarImagen(auxPath);
                });
                thread.Start();
            }
            else
            {
                thread = new Thread(servicio.VaciarBackLED);
                thread.Start();
            }
        }

        /// <summary>
        /// Replaces each accented letter in the first string with the letter at the same index in
        /// the second. Both strings hold 62 characters and must stay aligned, since a shift would
        /// remap every letter after it. "Canción" becomes "Cancion", and ð becomes e. Letters not
        /// listed, and accents stored as separate combining marks, pass through unchanged. A null
        /// input throws.
        /// </summary>
        public static string removeTildes(string input)
        {
            string conTildes = "ÀÁÂÃÄÅàáâãäåÒÓÔÕÕÖØòóôõöøÈÉÊËèéêëðÇçÐÌÍÎÏìíîïÙÚÛÜùúûüÑñŠšŸÿýŽž";
            string sinTildes = "AAAAAAaaaaaaOOOOOOOooooooEEEEeeeeeCcDIIIIiiiiUUUUuuuuNnSsYyyZz";
            string output = input;
            for (int i = 0; i < conTildes.Length; i++)
            {
                output = output.Replace(conTildes[i], sinTildes[i]);
            }
            return output;
        }



    }
}
