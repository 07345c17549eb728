namespace MailClient.Common.UI
{
    /// <summary>Text put on menu items.</summary>
    public static class MenuTextExtensions
    {
        /// <summary>The text with its ampersands doubled, so a menu shows them instead of underlining the next letter.</summary>
        public static string EscapeAmpersand(this string text)
        {
            return text?.Replace("&", "&&");
        }
    }
}
