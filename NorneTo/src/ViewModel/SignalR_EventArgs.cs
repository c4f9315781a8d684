/*
 * Defines the payload for events about a connection, questions, chat messages and sign-in. The
 * tipoEvento property holds the event kind, chosen from the nested TypeEvent enum. Every other
 * property is a plain get/set over a private field, with no validation and no change notification.
 * The class never enforces which properties go with which kind. A sender fills in whichever fields
 * it needs, and readers get the defaults below for anything left unset.
 */
using NorneTo.Model;
using System;


namespace NorneTo.ViewModel
{
    /// <summary>
    /// Nothing here ties a property to a particular TypeEvent, so any combination of properties can
    /// be set on one instance.
    /// </summary>
    public class SignalR_EventArgs : EventArgs
    {
        /// <summary>
        /// The members take implicit numbers from 0 in declaration order. Inserting or reordering
        /// one shifts the number of every later member, which matters wherever the numeric value is
        /// stored or compared.
        /// </summary>
        public enum TypeEvent
        {
            question,
            response,
            message,
            conectivity,
            cleanQuestion,
            disconnect,
            respuestaCorrecta,
            quickJoin,
            mensajeConectado,
            loginGoogle,
            loginOffice,
            logOut,
            login,
            viewLoginHey,
            loginHey,
            viewQuickJoin,
            heyUMode,
            url
        }

        /// <summary>
        /// Mensaje, Room, Nick and Question start as null, while most other string fields start as
        /// empty strings. On a fresh instance, readers must therefore handle null for these four
        /// but can expect "" for the rest.
        /// </summary>
        private String _mensaje = null;
        private bool _respuesta = false;
        private bool _conectadoClase = false;
        /// <summary>
        /// Kept apart from _conectadoClase, so an instance can report a failed connection
        /// independently of whether it reports being connected.
        /// </summary>
        private bool _connectionCannotBeenStablished = false;
        private String _tipoError = "";
        private Question _question = null;
        /// <summary>
        /// Defaults to message, so an instance whose kind is never assigned reports itself as a
        /// message event.
        /// </summary>
        private TypeEvent _tipo = TypeEvent.message;
        private String _room = null;
        private String _nick = null;
        private bool _enviado = false;
        /// <summary>
        /// The Google and Office identity fields each default to "" rather than null, so string
        /// operations on them are valid on an unfilled instance.
        /// </summary>
        private String _emailGoogle = "";
        private String _nameGoogle = "";
        private String _surnameGoogle = "";
        private String _emailOffice = "";
        private String _nameOffice = "";
        private String _surnameOffice = "";
        /// <summary>
        /// Held as a plain string like the other fields, and returned exactly as set.
        /// </summary>
        private String _password = "";
        private bool _validate = false;
        private string _foto = "";
        private string _url = "";

        public String Mensaje
        {
            get
            {
                return _mensaje;
            }
            set
            {
                _mensaje = value;
            }
        }

        public bool Respuesta
        {
            get
            {
                return _respuesta;
            }
            set
            {
                _respuesta = value;
            }
        }

        public bool ConectadoClase
        {
            get
            {
                return _conectadoClase;
            }
            set
            {
                _conectadoClase = value;
            }
        }

        public bool ConnectionCannotBeenStablished
        {
            get
            {
                return _connectionCannotBeenStablished;
            }
            set
            {
                _connectionCannotBeenStablished = value;
            }
        }

        public String TipoError
        {
            get
            {
                return _tipoError;
            }
            set
            {
                _tipoError = value;
            }
        }

        public Question Question
        {
            get
            {
                return _question;
            }
            set
            {
                _question = value;
            }
        }

        /// <summary>
        /// Named in lower camel case, unlike the other properties, but it reads and writes _tipo
        /// like any other accessor here.
        /// </summary>
        public TypeEvent tipoEvento
        {
            get
            {
                return _tipo;
            }
            set
            {
                _tipo = value;
            }
        }

        public String Room
        {
            get
            {
                return _room;
            }
            set
            {
                _room = value;
            }
        }

        public String Nick
        {
            get
            {
                return _nick;
            }
            set
            {
                _nick = value;
            }
        }
        public String Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
            }
        }

        public bool Enviado
        {
            get
            {
                return _enviado;
            }
            set
            {
                _enviado = value;
            }
        }

        public String EmailGoogle
        {
            get
            {
                return _emailGoogle;
            }
            set
            {
                _emailGoogle = value;
            }
        }

        public String NameGoogle
        {
            get
            {
                return _nameGoogle;
            }
            set
            {
                _nameGoogle = value;
            }
        }

        public String SurnameGoogle
        {
            get
            {
                return _surnameGoogle;
            }
            set
            {
                _surnameGoogle = value;
            }
        }

        public String EmailOffice
        {
            get
            {
                return _emailOffice;
            }
            set
            {
                _emailOffice = value;
            }
        }

        public String NameOffice
        {
            get
            {
                return _nameOffice;
            }
            set
            {
                _nameOffice = value;
            }
        }

        public String SurnameOffice
        {
            get
            {
                return _surnameOffice;
            }
            set
            {
                _surnameOffice = value;
            }
        }

        public bool Validate
        {
            get
            {
                return _validate;
            }
            set
            {
                _validate = value;
            }
        }
        public string Foto
        {
            get
            {
                return _foto;
            }
            set
            {
                _foto = value;
            }
        }
        public string Url
        {
            get
            {
                return _url;
            }
            set
            {
                _url = value;
            }
        }
    }

}
