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

        /// <summary>
        /// How long ago the past time was, in days: "today", "yesterday", "3 days ago", then in
        /// weeks ("2 weeks ago") from seven days on.
        /// </summary>
        public static string ConvertPastIntervalToString2(DateTime dateTime)
        {
            int days = (DateTime.Today - dateTime.Date).Days;
            if (days <= 0)
                return Resources.UI_base.Today.ToLower(CultureInfo.CurrentCulture);
            if (days == 1)
                return Resources.UI_base.Yesterday.ToLower(CultureInfo.CurrentCulture);
            if (days < 7)
                return string.Format(Resources.UI.Controls_base.IntervalDaysAgo, days);
            return string.Format(Resources.UI.Controls_base.IntervalWeeksAgo, days / 7);
        }

        /// <summary>
        /// The day of the week of the time, in the current culture, for a time of the last week
        /// (within six days before today); otherwise empty, or with dateOtherwise the culture's
        /// short date.
        /// </summary>
        public static string DateTimeToWeekDay(DateTime dateTime, bool dateOtherwise)
        {
            int days = (DateTime.Today - dateTime.Date).Days;
            if (days >= 0 && days < 7)
                return CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(dateTime.DayOfWeek);
            return dateOtherwise ? dateTime.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern, CultureInfo.CurrentCulture) : string.Empty;
        }

        /// <summary>The date and time as the windows show them: the UI culture's short date and short time ("12/7/2026 14:05").</summary>
        public static string ToUIString(this DateTime dateTime)
        {
            return dateTime.DateTimeToString2(false);
        }

        /// <summary>The date in the format; in the culture's full pattern when the format is not one a date can be written in.</summary>
        public static string ToSafeString(this DateTime dateTime, string format)
        {
            try
            {
                return dateTime.ToString(format, CultureInfo.CurrentCulture);
            }
            catch (FormatException)
            {
                return dateTime.ToString(CultureInfo.CurrentCulture);
            }
        }

        /// <summary>The UI culture's long date pattern without the year ("dddd, MMMM d").</summary>
        public static string GetLongDateWithoutYearPattern()
        {
            string pattern = CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern;
            string withoutYear = System.Text.RegularExpressions.Regex.Replace(pattern, @"[\s,./-]*y+[\s,./-]*", " ").Trim(' ', ',', '.', '/', '-');
            return withoutYear.Length > 0 ? withoutYear : CultureInfo.CurrentCulture.DateTimeFormat.MonthDayPattern;
        }
    }
}
