using System;
using System.Collections.Generic;
using MailClient.Accounts;
using MailClient.Accounts.IM;
using MailClient.Contact;

namespace MailClient.IM
{
    /// <summary>
    /// A chat message: sent, received, or being composed.
    /// </summary>
    public interface IIMMessage
    {
        /// <summary>Its id on the server (the XMPP message id); null before it is sent.</summary>
        string UniqueId { get; }

        /// <summary>Its text (HTML where the account allows formatting).</summary>
        string Message { get; }

        /// <summary>When it was sent (UTC).</summary>
        DateTime Time { get; }

        IMFlags Flags { get; }

        MessageType MessageType { get; }

        /// <summary>The conversation: the person chatted with, or the channel (room).</summary>
        IContact Channel { get; }

        /// <summary>The conversation's address on the chat service.</summary>
        ContactIM ChannelIM { get; }

        /// <summary>Who wrote it; null when that is the channel itself.</summary>
        IContact Sender { get; }

        /// <summary>The address (or nick in a room) of who wrote it.</summary>
        string UserUIN { get; }

        /// <summary>The thread it belongs to; empty for none.</summary>
        string Thread { get; }

        IMThreadInfo ThreadInfo { get; }

        IReadOnlyList<ItemReaction> Reactions { get; }

        IReadOnlyList<IMAccountAttachment> Attachments { get; }

        bool HasAttachments { get; }

        /// <summary>A document of the service the message shares (in place of a file); null for none.</summary>
        SharedContentDocument SharedContent { get; }

        IIMAccount Account { get; }

        string Subject { get; }
    }
}
