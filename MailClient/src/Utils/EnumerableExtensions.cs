using System.Collections.Generic;
using System.Linq;

namespace MailClient.Utils
{
    public static class EnumerableExtensions
    {
        /// <summary>Whether the sequence has no element.</summary>
        public static bool IsEmpty<T>(this IEnumerable<T> source)
        {
            return !source.Any();
        }
    }
}
