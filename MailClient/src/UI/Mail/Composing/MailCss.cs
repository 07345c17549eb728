using System;

namespace MailClient.UI.Mail.Composing
{
    /// <summary>The style sheets of the documents the composer writes.</summary>
    public static class MailCss
    {
        private const string ComposerCss = "body { font-family: Segoe UI, Arial, sans-serif; font-size: 10pt; } blockquote { margin: 0 0 0 0.8ex; border-left: 1px solid #ccc; padding-left: 1ex; }";
        private const string PlainCss = "body { font-family: Consolas, monospace; font-size: 10pt; white-space: pre-wrap; }";

        /// <summary>Gives the style sheet of a kind of document.</summary>
        public static Func<MailCssType, string> Provider { get; } = GetCssText;

        public static string GetCssText(MailCssType type)
        {
            return type == MailCssType.Plain ? PlainCss : ComposerCss;
        }

        public static string[] GetCssAsArray(MailCssType type)
        {
            return new[] { GetCssText(type) };
        }
    }
}
