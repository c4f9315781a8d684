/*
 * Maps the two-letter ISO language of the current thread's culture to a suffix string that starts
 * with a dot and names a culture, falling back to ".en-US" for any language not listed.
 */
using System.Windows;
using System.Threading;

namespace NorneTo.Helpers
{
    class LanguageHelper
    {
        public static string GetLanguageByCultureInfo()
        {
            string language = "";
            // Only CurrentCulture is read, not CurrentUICulture, and only its two-letter language
            // code, so every region of a language maps alike; for example "de-AT" and "de-DE" both
            // give ".de-DE".
            switch (Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName)
            {
                // Arabic is the one case whose suffix has no region part.
                case "ar":
                    language = ".ar";
                    break;
                case "bg":
                    language = ".bg-BG";
                    break;
                case "ca":
                    language = ".ca-ES";
                    break;
                case "de":
                    language = ".de-DE";
                    break;
                case "es":
                    language = ".es-ES";
                    break;

                case "fr":
                    language = ".fr-FR";
                    break;

                case "sv":
                    language = ".sv-SE";
                    break;

                case "da":
                    language = ".da-DK";
                    break;

                case "ro":
                    language = ".ro-RO";
                    break;

                case "it":
                    language = ".it-IT";
                    break;

                default:
                    language = ".en-US";
                    break;

            }

            return language;
        }


    }

}
