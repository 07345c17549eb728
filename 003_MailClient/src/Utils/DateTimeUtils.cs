using System;
using System.Globalization;

namespace MailClient.Utils
{
    public static class DateTimeUtils
    {
        /// <summary>
        /// The date and short time in the UI culture's patterns; with showRelativeText, the date of
        /// yesterday, today or tomorrow is said in that word ("Today 14:05").
        /// </summary>
        public static string DateTimeToString2(this DateTime dateTime, bool showRelativeText)
        {
            var culture = CultureInfo.CurrentCulture;
            string time = dateTime.ToString(culture.DateTimeFormat.ShortTimePattern, culture);
            string day = null;
            if (showRelativeText)
            {
                int days = (dateTime.Date - DateTime.Today).Days;
                day = days == 0 ? Resources.UI_base.Today : days == -1 ? Resources.UI_base.Yesterday : days == 1 ? Resources.UI_base.Tomorrow : null;
            }
            return (day ?? dateTime.ToString(culture.DateTimeFormat.ShortDatePattern, culture)) + " " + time;
        }
    }
}
