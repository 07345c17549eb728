namespace MailClient.HtmlOperations
{
    public static class HtmlStringExtensions
    {
        /// <summary>The text with the characters HTML gives a meaning written as entities (HtmlConversion.HtmlEscape).</summary>
        public static string HtmlEscape(this string text) => HtmlConversion.HtmlConversion.HtmlEscape(text);

        /// <summary>The text made safe inside a quoted HTML attribute value.</summary>
        public static string HtmlAttributeValueEscape(this string text)
        {
            return HtmlConversion.HtmlConversion.HtmlAttributeValueEscape(text);
        }
    }
}
