/*
 * Declares read-only access to the fields that describe a message, among them its addresses,
 * threading ids and importance, so MailComposer can build a message from any object that supplies
 * them.
 */
using System;

namespace MailClient.Mail
{
    /// <summary>The header fields that describe a message: date, subject, addresses and ids.</summary>
    public interface IMailEnvelope
    {
        DateTime OriginationDate { get; }

        string Subject { get; }

        MailAddress From { get; }

        MailAddress Sender { get; }

        MailAddress ReplyTo { get; }

        MailAddressCollection To { get; }

        MailAddressCollection CC { get; }

        MailAddressCollection Bcc { get; }

        MessageIdCollection InReplyTo { get; }

        MessageIdCollection References { get; }

        MessageId MessageId { get; }

        MailImportance Importance { get; }
    }
}
