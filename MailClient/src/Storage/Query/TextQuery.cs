using System;
using MailClient.Storage.Application.Mail;

namespace MailClient.Storage.Query
{
    /// <summary>Messages whose text (header fields and body) holds the words, in any case.</summary>
    public class TextQuery : QueryCondition
    {
        private readonly string text;

        public TextQuery(string text)
        {
            this.text = text;
        }

        public override bool Matches(MailItem item) => item.Message.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0;
    }
}
