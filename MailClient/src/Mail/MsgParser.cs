/*
 * Converts an Outlook .msg stream read with MsgReader into a MimeMessage, which the base class
 * then wraps. Convert copies the subject, sent date, sender, recipients and message id. It then
 * builds the body with MimeKit's BodyBuilder from the HTML and text bodies and the attachments.
 * Embedded messages are converted recursively and attached as .eml message parts. The storage is
 * disposed when the conversion ends, so everything the message needs is taken from it inside that
 * scope.
 */
using System;
using System.IO;
using MimeKit;
using MsgReader.Outlook;
using MsgStorage = MsgReader.Outlook.Storage;

namespace MailClient.Mail
{
    /// <summary>
    /// A mail read from a .msg file (a MAPI message): MsgReader reads it, and its fields, bodies and
    /// attachments are put in a MimeKit message.
    /// </summary>
    public class MsgParser : MimeMessageMail
    {
        public MsgParser(Stream stream) : base(Convert(stream))
        {
        }

        private static MimeMessage Convert(Stream stream)
        {
            // The conversion runs inside the using block, so the storage is still open while its
            // fields are read.
            using (var msg = new MsgStorage.Message(stream))
                return Convert(msg);
        }

        private static MimeMessage Convert(MsgStorage.Message msg)
        {
            var message = new MimeMessage();
            // A null subject becomes an empty one.
            message.Subject = msg.Subject ?? string.Empty;
            if (msg.SentOn.HasValue)
                message.Date = msg.SentOn.Value;
            // A sender is added only when it has an address; a missing display name becomes empty.
            if (!string.IsNullOrEmpty(msg.Sender?.Email))
                message.From.Add(new MailboxAddress(msg.Sender.DisplayName ?? string.Empty, msg.Sender.Email));
            foreach (MsgStorage.Recipient recipient in msg.Recipients)
            {
                // A recipient without an address is skipped.
                if (string.IsNullOrEmpty(recipient.Email))
                    continue;
                var mailbox = new MailboxAddress(recipient.DisplayName ?? string.Empty, recipient.Email);
                switch (recipient.Type)
                {
                    case RecipientType.Cc:
                        message.Cc.Add(mailbox);
                        break;
                    case RecipientType.Bcc:
                        message.Bcc.Add(mailbox);
                        break;
                    // Every type other than Cc and Bcc goes to To, including unknown ones.
                    default:
                        message.To.Add(mailbox);
                        break;
                }
            }
            if (!string.IsNullOrEmpty(msg.Id))
                message.MessageId = msg.Id.Trim('<', '>');

            // BodyBuilder nests the bodies, linked resources and attachments into the fitting
            // multiparts when ToMessageBody runs.
            var builder = new BodyBuilder();
            if (!string.IsNullOrEmpty(msg.BodyHtml))
                builder.HtmlBody = msg.BodyHtml;
            if (!string.IsNullOrEmpty(msg.BodyText))
                builder.TextBody = msg.BodyText;
            foreach (object item in msg.Attachments)
            {
                // An attachment without data matches neither branch and is dropped.
                if (item is MsgStorage.Attachment attachment && attachment.Data != null)
                {
                    string name = string.IsNullOrEmpty(attachment.FileName) ? "attachment" : attachment.FileName;
                    // Only an inline attachment with a Content-ID becomes a linked resource that
                    // HTML can name by cid:; all others become attachments.
                    MimeEntity part = attachment.IsInline && !string.IsNullOrEmpty(attachment.ContentId)
                        ? builder.LinkedResources.Add(name, attachment.Data)
                        : builder.Attachments.Add(name, attachment.Data);
                    // The Content-ID is set on either kind, so a regular attachment keeps its id
                    // too.
                    if (!string.IsNullOrEmpty(attachment.ContentId))
                        part.ContentId = attachment.ContentId;
                }
                else if (item is MsgStorage.Message embedded)
                {
                    // An embedded message is converted with the same steps into its own
                    // MimeMessage.
                    MimeMessage inner = Convert(embedded);
                    // The file name is the inner subject plus ".eml", or "message.eml" when the
                    // subject is blank.
                    builder.Attachments.Add(new MessagePart { Message = inner, ContentDisposition = new MimeKit.ContentDisposition(MimeKit.ContentDisposition.Attachment) { FileName = (string.IsNullOrWhiteSpace(inner.Subject) ? "message" : inner.Subject) + ".eml" } });
                }
            }
            message.Body = builder.ToMessageBody();
            return message;
        }
    }
}
