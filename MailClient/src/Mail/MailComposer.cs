/*
 * Builds a MimeKit message from an envelope, optional extra header fields and a body part, and
 * hands it to the MimeMessageMail base. Compose runs inside the base constructor call, so the
 * message is complete before the object exists. It skips empty values (addresses without text,
 * empty ids, a minimum date) and drops Sender and Reply-To when they repeat From. A missing
 * message id is replaced with a newly generated one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MimeKit;

namespace MailClient.Mail
{
    /// <summary>A mail built from an envelope, extra header fields and a body part; MimeKit writes it.</summary>
    public class MailComposer : MimeMessageMail
    {
        public MailComposer(IMailEnvelope envelope, MailClient.Mail.MimePart body) : this(envelope, null, body)
        {
        }

        public MailComposer(IMailEnvelope envelope, MailHeaderDictionary headers, MailClient.Mail.MimePart body) : base(Compose(envelope, headers, body))
        {
        }

        private static MimeMessage Compose(IMailEnvelope envelope, MailHeaderDictionary headers, MailClient.Mail.MimePart body)
        {
            var message = new MimeMessage();
            // DateTime.MinValue stands for no date, so Date isn't set here.
            if (envelope.OriginationDate != DateTime.MinValue)
                message.Date = new DateTimeOffset(envelope.OriginationDate);
            message.Subject = envelope.Subject ?? string.Empty;
            AddAddress(message.From, envelope.From);
            // Sender is written only when it has an address that differs from From, since a Sender
            // equal to From adds nothing.
            if (envelope.Sender != null && !string.IsNullOrEmpty(envelope.Sender.Address) && !envelope.Sender.EqualAddress(envelope.From))
                message.Sender = envelope.Sender.ToMailbox();
            if (envelope.ReplyTo != null && !envelope.ReplyTo.EqualAddress(envelope.From))
                AddAddress(message.ReplyTo, envelope.ReplyTo);
            foreach (MailAddress address in envelope.To ?? Enumerable.Empty<MailAddress>())
                AddAddress(message.To, address);
            foreach (MailAddress address in envelope.CC ?? Enumerable.Empty<MailAddress>())
                AddAddress(message.Cc, address);
            foreach (MailAddress address in envelope.Bcc ?? Enumerable.Empty<MailAddress>())
                AddAddress(message.Bcc, address);
            // Only the first non-empty id goes into In-Reply-To; the rest are dropped.
            MessageId inReplyTo = envelope.InReplyTo?.FirstOrDefault(id => !id.IsEmpty);
            if (inReplyTo != null)
                message.InReplyTo = inReplyTo.Id;
            foreach (MessageId reference in envelope.References ?? Enumerable.Empty<MessageId>())
            {
                if (!reference.IsEmpty)
                    message.References.Add(reference.Id);
            }
            // An envelope without a usable id gets one from MimeUtils, so every composed message
            // has a Message-ID.
            message.MessageId = envelope.MessageId != null && !envelope.MessageId.IsEmpty ? envelope.MessageId.Id : MimeKit.Utils.MimeUtils.GenerateMessageId();
            // Normal importance sets nothing.
            if (envelope.Importance == MailImportance.High)
                message.Importance = MessageImportance.High;
            else if (envelope.Importance == MailImportance.Low)
                message.Importance = MessageImportance.Low;
            // Extra fields are appended, not set, so a name already present appears a second time.
            foreach (KeyValuePair<string, string> header in headers ?? new MailHeaderDictionary())
                message.Headers.Add(header.Key, header.Value);
            // A null body throws here.
            message.Body = body.ToMimeEntity();
            return message;
        }

        private static void AddAddress(InternetAddressList list, MailAddress address)
        {
            // Null addresses and ones with empty text are left out.
            if (address != null && !string.IsNullOrEmpty(address.Address))
                list.Add(address.ToMailbox());
        }

        /// <summary>A part of a message being composed.</summary>
        public class MimePart : MailClient.Mail.MimePart
        {
            public MimePart(byte[] content) : base(content)
            {
            }

            public MimePart(Stream content) : base(content)
            {
            }
        }
    }
}
