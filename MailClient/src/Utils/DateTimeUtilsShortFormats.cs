using System;
using System.Globalization;

namespace MailClient.Utils
{
    /// <summary>
    /// The short date and time of DateTimeUtils (what the chat shows by its messages), as static
    /// members of DateTimeUtils kept beside it.
    /// </summary>
    public static class DateTimeUtilsShortFormats
    {
        extension(DateTimeUtils)
        {
            /// <summary>The time as the user's culture writes it short (its "t" pattern).</summary>
            public static string ToShortTimeString(DateTime dateTime) => dateTime.ToString("t", CultureInfo.CurrentCulture);

            /// <summary>The date as the user's culture writes it short (its "d" pattern).</summary>
            public static string ToShortDateString(DateTime dateTime) => dateTime.ToString("d", CultureInfo.CurrentCulture);
        }
    }
}
