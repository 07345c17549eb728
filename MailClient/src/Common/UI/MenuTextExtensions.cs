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

        /// <summary>A menu item's text without its mnemonic: "&amp;Save" gives "Save", "&amp;&amp;" stays one ampersand.</summary>
        public static string RemoveMnemonic(this string text)
        {
            if (text == null)
                return null;
            var builder = new System.Text.StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '&' && i + 1 < text.Length)
                    i++;
                else if (text[i] == '&')
                    continue;
                builder.Append(text[i]);
            }
            return builder.ToString();
        }
    }
}
