namespace MailClient.HtmlOperations
{
    public static class HtmlStringExtensions
    {
        /// <summary>The text made safe inside a quoted HTML attribute value.</summary>
        public static string HtmlAttributeValueEscape(this string text)
        {
            return HtmlConversion.HtmlConversion.HtmlAttributeValueEscape(text);
        }
    }
}
