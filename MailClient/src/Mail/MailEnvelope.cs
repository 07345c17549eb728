/*
 * Holds a message's describing header fields as settable properties, built empty, from given
 * values, or from a MimeKit message. The defaults are non-null (Invalid addresses, empty
 * collections, an empty id, Normal importance), though the setters and the full constructor accept
 * null. FromMimeMessage fills a missing From with Invalid and a missing Sender or Reply-To with
 * From; MailComposer goes the other way and drops Sender and Reply-To again when they equal From.
 */
using System;
using System.Linq;
using MimeKit;

namespace MailClient.Mail
{
    /// <summary>The header fields that describe a message.</summary>
    public class MailEnvelope : IMailEnvelope
    {
        public MailEnvelope()
        {
        }

        /// <summary>
        /// Every argument is stored as given, nulls included; only the property initialisers supply
        /// defaults.
        /// </summary>
        public MailEnvelope(DateTime date, string subject, MailAddress from, MailAddress sender, MailAddress replyTo,
            MailAddressCollection to, MailAddressCollection cc, MailAddressCollection bcc,
            MessageIdCollection inReplyTo, MessageIdCollection references, MessageId messageId,
            MailImportance importance = MailImportance.Normal)
        {
            OriginationDate = date;
            Subject = subject;
            From = from;
            Sender = sender;
            ReplyTo = replyTo;
            To = to;
            CC = cc;
            Bcc = bcc;
            InReplyTo = inReplyTo;
            References = references;
            MessageId = messageId;
            Importance = importance;
        }

        /// <summary>The envelope of a message MimeKit parsed; without a Sender or a Reply-To field, those are the From address.</summary>
        public static MailEnvelope FromMimeMessage(MimeMessage message)
        {
            // The first mailbox in a list, or null when it has none.
            MailAddress first(InternetAddressList list) => list.Mailboxes.Select(MailAddress.FromMailbox).FirstOrDefault();
            // A message without From gets MailAddress.Invalid, and that value then also fills a
            // missing Sender and Reply-To.
            MailAddress from = first(message.From) ?? MailAddress.Invalid;
            MailImportance importance = message.Importance == MessageImportance.High ? MailImportance.High
                : message.Importance == MessageImportance.Low ? MailImportance.Low : MailImportance.Normal;
            // DateTimeOffset.MinValue marks a missing Date and becomes DateTime.MinValue, the same
            // mark MailComposer tests; any other date is converted to local time, so 10:00 +00:00
            // read in UTC+2 gives 12:00.
            return new MailEnvelope(message.Date == DateTimeOffset.MinValue ? DateTime.MinValue : message.Date.LocalDateTime,
                message.Subject ?? string.Empty,
                from,
                message.Sender != null ? MailAddress.FromMailbox(message.Sender) : from,
                first(message.ReplyTo) ?? from,
                MailAddressCollection.FromList(message.To),
                MailAddressCollection.FromList(message.Cc),
                MailAddressCollection.FromList(message.Bcc),
                new MessageIdCollection(message.InReplyTo == null ? Enumerable.Empty<MessageId>() : new[] { new MessageId(message.InReplyTo) }),
                new MessageIdCollection(message.References.Select(id => new MessageId(id))),
                new MessageId(message.MessageId),
                importance);
        }

        public DateTime OriginationDate { get; set; }

        public string Subject { get; set; } = string.Empty;

        public MailAddress From { get; set; } = MailAddress.Invalid;

        public MailAddress Sender { get; set; } = MailAddress.Invalid;

        public MailAddress ReplyTo { get; set; } = MailAddress.Invalid;

        public MailAddressCollection To { get; set; } = new MailAddressCollection();

        public MailAddressCollection CC { get; set; } = new MailAddressCollection();

        public MailAddressCollection Bcc { get; set; } = new MailAddressCollection();

        public MessageIdCollection InReplyTo { get; set; } = new MessageIdCollection();

        public MessageIdCollection References { get; set; } = new MessageIdCollection();

        public MessageId MessageId { get; set; } = new MessageId();

        public MailImportance Importance { get; set; } = MailImportance.Normal;
    }
}
