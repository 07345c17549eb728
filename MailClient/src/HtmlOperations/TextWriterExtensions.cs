using System.Globalization;
using System.IO;

namespace MailClient.HtmlOperations
{
    /// <summary>Writing HTML: text escaped as HTML needs it.</summary>
    public static class TextWriterExtensions
    {
        /// <summary>Writes the text as HTML text (&lt; &gt; &amp; " written as entities).</summary>
        public static void WriteAsHtmlEscapedString(this TextWriter writer, string text)
        {
            writer.Write(HtmlConversion.HtmlConversion.HtmlEscape(text));
        }

        /// <summary>Writes the text as the value of a quoted attribute.</summary>
        public static void WriteAsEscapedHtmlAttributeValue(this TextWriter writer, string text)
        {
            writer.Write(HtmlConversion.HtmlConversion.HtmlAttributeValueEscape(text));
        }

        /// <summary>Writes the composite format with its arguments (invariant culture), then a line end.</summary>
        public static void WriteLineF(this TextWriter writer, string format, params object[] args)
        {
            writer.WriteLine(string.Format(CultureInfo.InvariantCulture, format, args));
        }
    }
}
