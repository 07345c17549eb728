using System.Collections.Generic;
using System.IO;
using MimeKit;

namespace MailClient.Mail
{
    /// <summary>A mail held as a MimeKit message: the base of the parsed and the composed mail.</summary>
    public abstract class MimeMessageMail : IMail
    {
        private IMailEnvelope envelope;
        private MailHeaderDictionary headers;

        protected MimeMessageMail(MimeMessage message)
        {
            MimeMessage = message;
        }

        public MimeMessage MimeMessage { get; }

        public IMailEnvelope Envelope => envelope ??= MailEnvelope.FromMimeMessage(MimeMessage);

        public IReadOnlyDictionary<string, string> Headers => headers ??= MailHeaderDictionary.FromMimeMessage(MimeMessage);

        public virtual long Size
        {
            get
            {
                using (var stream = new MimeKit.IO.MeasuringStream())
                {
                    MimeMessage.WriteTo(stream);
                    return stream.Length;
                }
            }
        }

        /// <summary>Writes the message as an .eml file's text.</summary>
        public void WriteTo(Stream stream) => MimeMessage.WriteTo(stream);
    }
}
