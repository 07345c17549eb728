using System;
using System.Linq;
using MailClient.Storage.Application;

namespace MailClient.Storage.Query.TextConversion
{
    /// <summary>Turns what the user types in a search into a query.</summary>
    public static class QueryTextConverter
    {
        /// <summary>
        /// Items holding every word of the text ("quoted words" as one); every item for an empty
        /// text. The words mean the same for every kind of item.
        /// </summary>
        public static QueryCondition StringToQuery(string text, ItemType itemType)
        {
            var words = (text ?? string.Empty).Split('"')
                .SelectMany((part, i) => i % 2 == 1 ? new[] { part } : part.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
                .Where(w => w.Trim().Length > 0)
                .Select(w => (QueryCondition)new TextQuery(w.Trim()));
            return BooleanQuery.MatchAll(words.ToArray());
        }
    }
}
