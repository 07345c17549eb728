using System;
using System.Collections.Generic;

namespace MailClient
{
    public static class SpanExtensions
    {
        /// <summary>
        /// The values selector makes of the parts of the text between separators. A line end
        /// separator ('\r' or '\n') parts the text at each line end, CR or LF, as text from the
        /// clipboard ends its lines as its system does.
        /// </summary>
        public static List<T> Split<T>(this ReadOnlySpan<char> text, char separator, StringSplitOptions options, SpanSelector<T> selector)
        {
            var result = new List<T>();
            bool lineEnd = separator == '\r' || separator == '\n';
            int start = 0;
            while (start <= text.Length)
            {
                int length = lineEnd ? text.Slice(start).IndexOfAny('\r', '\n') : text.Slice(start).IndexOf(separator);
                if (length < 0)
                    length = text.Length - start;
                if (length > 0 || (options & StringSplitOptions.RemoveEmptyEntries) == 0)
                    result.Add(selector(text.Slice(start, length), start, length));
                start += length + 1;
            }
            return result;
        }
    }
}
