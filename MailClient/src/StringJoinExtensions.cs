using System.Collections.Generic;
using MailClient.Collections;

namespace MailClient
{
    /// <summary>Texts joined with a separator, as the lists show names ("Ann, Bob").</summary>
    public static class StringJoinExtensions
    {
        public static string JoinElements(this IEnumerable<string> values, string separator)
        {
            return CollectionExtensions.JoinFast(values, separator);
        }

        public static string JoinFast(this List<string> values, string separator)
        {
            return CollectionExtensions.JoinFast(values, separator);
        }
    }
}
