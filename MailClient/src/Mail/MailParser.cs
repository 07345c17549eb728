using System.IO;
using MimeKit;

namespace MailClient.Mail
{
    /// <summary>A mail read from its text (an .eml file): MimeKit parses it.</summary>
    public class MailParser : MimeMessageMail
    {
        public MailParser(Stream stream) : base(MimeMessage.Load(stream))
        {
        }

        public MailParser(MimeMessage message) : base(message)
        {
        }
    }
}
