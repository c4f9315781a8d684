/*
 * Two one-way WPF converters turn a Response value into something a binding can show.
 * SemaphoreConverter yields a bool and EvaluationConverter yields a level of 0, 1 or 2. Both unbox
 * the bound value straight to Response, so it must be a boxed Response or the cast throws.
 * ConvertBack throws in each, so bindings must stay one-way.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using static WcfServiceLibraryBackLED.ServiceHey;

namespace NorneTo.Helpers
{
    public class SemaphoreConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only these two members give true. Every other Response gives false, including the
            // Valid and Completed members that EvaluationConverter grades at 1.
            if ((Response)value == Response.SuccessfulService || (Response)value == Response.CompletedDay)
                return true;
            else
                return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class EvaluationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This stays 0 for any Response not listed below, for example SuccessfulService or
            // CompletedDay.
            int validate = 0;
            switch ((Response)value)
            {
                case Response.ValidService:
                case Response.ValidMonday:
                case Response.ValidTuesday:
                case Response.ValidWednesday:
                case Response.ValidThursday:
                case Response.ValidFriday:
                case Response.ValidSaturday:
                case Response.ValidSunday:
                case Response.CompletedSession:
                case Response.CompletedWeek:
                case Response.CompletameSemana:
                    validate = 1;
                    break;
                case Response.ProperUsage:
                case Response.GoodWork:
                case Response.VeryGoodWork:
                case Response.GreatWork:
                case Response.ExcellentWork:
                case Response.ExcellentWorkWithFriends:
                    // The work ratings rank above the valid and completed states, so a binding can
                    // tell three levels apart.
                    validate = 2;
                    break;
            }
            return validate;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
