using System;
using System.Collections.Generic;
using System.Net.Http;

namespace NorneTo.Helpers
{
    /// <summary>
    /// The online service where the student's profile is registered; its address is the
    /// RegistroUrl setting.
    /// </summary>
    class BBDDOnline
    {
        private static BBDDOnline instance;
        private static readonly object syncRoot = new object();

        public static BBDDOnline Instance
        {
            get
            {
                lock (syncRoot)
                {
                    if (instance == null) instance = new BBDDOnline();
                    return instance;
                }
            }
        }

        /// <summary>
        /// Sends the profile that the register page saved in the settings. True when the service
        /// took it; false on any failure.
        /// </summary>
        public bool RegisterUserOnline()
        {
            Properties.Settings settings = Properties.Settings.Default;
            var values = new Dictionary<string, string>()
            {
                { "name", settings.Name },
                { "age", settings.Age.ToString() },
                { "country", settings.Country },
                { "isoCountry", settings.isoCountry },
                { "town", settings.Town },
                { "institution", settings.Institution },
                { "grade", settings.Grade },
                { "email", settings.Email },
                { "code", settings.CodigoPersonalizacion }
            };
            try
            {
                using (var client = new HttpClient())
                {
                    return client.PostAsync(settings.RegistroUrl, new FormUrlEncodedContent(values)).Result.IsSuccessStatusCode;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
