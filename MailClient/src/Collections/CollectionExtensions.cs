/*
 * Joins strings with the separator only between values, in one StringBuilder pass. For example,
 * "a" and "b" with ", " give "a, b"; an empty sequence gives an empty string.
 */
using System.Collections.Generic;
using System.Text;

namespace MailClient.Collections
{
    public static class CollectionExtensions
    {
        public static string JoinFast(this IEnumerable<string> values, string separator)
        {
            var builder = new StringBuilder();
            bool first = true;
            foreach (var value in values)
            {
                if (!first)
                    builder.Append(separator);
                builder.Append(value);
                first = false;
            }
            return builder.ToString();
        }
    }
}
