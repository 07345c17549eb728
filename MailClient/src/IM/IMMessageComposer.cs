using System;
using System.Collections.Generic;
using System.Linq;
using MailClient.Accounts;
using MailClient.Accounts.IM;
using MailClient.Contact;

namespace MailClient.IM
{
    /// <summary>
    /// A chat message being made: a new one to send, a correction of one sent (UniqueId is the id
    /// of the one corrected), or a draft kept in the history.
    /// </summary>
    public class IMMessageComposer : IIMMessage
    {
        /// <summary>A message of the conversation of the local contact with the id (a number).</summary>
        public IMMessageComposer(ulong contactOid, IContact channel, IContact contact, IMType imType, string uin, IMFlags flags,
            DateTime time, string thread, string subject, string message, MessageType messageType, string uniqueId,
            IEnumerable<IMAccountAttachment> attachments = null)
            : this(contactOid.ToString("x16"), channel, contact, imType, uin, flags, time, thread, subject, message, messageType, uniqueId, attachments, null, null)
        {
        }

        public IMMessageComposer(string contactOid, IContact channel, IContact contact, IMType imType, string uin, IMFlags flags,
            DateTime time, string thread, string subject, string message, MessageType messageType, string uniqueId,
            IEnumerable<IMAccountAttachment> attachments, IEnumerable<ItemReaction> reactions, IMThreadInfo threadInfo)
        {
            ContactOid = contactOid;
            Channel = channel;
            Sender = contact;
            IMType = imType;
            UserUIN = uin;
            Flags = flags;
            Time = time;
            Thread = thread ?? string.Empty;
            Subject = subject;
            Message = message;
            MessageType = messageType;
            UniqueId = uniqueId;
            Attachments = (attachments ?? Enumerable.Empty<IMAccountAttachment>()).ToList();
            Reactions = (reactions ?? Enumerable.Empty<ItemReaction>()).ToList();
            ThreadInfo = threadInfo;
        }

        /// <summary>The id of the local contact of the conversation.</summary>
        public string ContactOid { get; }

        public IMType IMType { get; }

        public string UniqueId { get; set; }

        public string Message { get; }

        public DateTime Time { get; }

        public IMFlags Flags { get; }

        public MessageType MessageType { get; }

        public IContact Channel { get; }

        /// <summary>The conversation's address: the one the channel's card gives, else the uin.</summary>
        public ContactIM ChannelIM { get; set; }

        public IContact Sender { get; }

        public string UserUIN { get; }

        public string Thread { get; }

        public IMThreadInfo ThreadInfo { get; }

        public IReadOnlyList<ItemReaction> Reactions { get; }

        public IReadOnlyList<IMAccountAttachment> Attachments { get; }

        public bool HasAttachments => Attachments.Count > 0;

        /// <summary>A message being written shares no document.</summary>
        public SharedContentDocument SharedContent => null;

        public IIMAccount Account { get; set; }

        public string Subject { get; }
    }
}
