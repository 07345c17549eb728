using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using MailClient.Accounts;
using MailClient.Accounts.IM;
using MailClient.Contact;
using MailClient.IM;
using MailClient.Protocols.Jabber;

namespace MailClient.Storage.Application.IM
{
    /// <summary>
    /// A chat message as the history keeps it (in the data folder, see IMHistory).
    /// </summary>
    public class IMMessage : IIMMessage, ICommunicationItem
    {
        public string UniqueId { get; set; }

        public string Message { get; set; } = string.Empty;

        public DateTime Time { get; set; }

        public IMFlags Flags { get; set; }

        public MessageType MessageType { get; set; }

        /// <summary>The conversation's address.</summary>
        public string ChannelUin { get; set; }

        public IMContactType ChannelType { get; set; } = IMContactType.Jabber;

        /// <summary>The name shown for the conversation.</summary>
        public string ChannelName { get; set; }

        public string UserUIN { get; set; }

        /// <summary>The name shown for who wrote it.</summary>
        public string SenderName { get; set; }

        public string Thread { get; set; } = string.Empty;

        public string Subject { get; set; } = string.Empty;

        public IMThreadInfo ThreadInfo { get; set; }

        public List<ItemReaction> ReactionList { get; set; } = new List<ItemReaction>();

        public List<IMAttachment> AttachmentList { get; set; } = new List<IMAttachment>();

        [JsonIgnore]
        public IReadOnlyList<ItemReaction> Reactions => ReactionList;

        [JsonIgnore]
        public IReadOnlyList<IMAccountAttachment> Attachments => AttachmentList;

        [JsonIgnore]
        public bool HasAttachments => AttachmentList.Count > 0;

        /// <summary>A document of the service the message shares; null for none (the protocol sets it).</summary>
        public SharedContentDocument SharedContent { get; set; }

        [JsonIgnore]
        public ContactIM ChannelIM => new ContactIM(ChannelUin, IMType.Jabber, ChannelType);

        [JsonIgnore]
        public IContact Channel => ChannelUin == null ? null : JabberAccount.MakeContact(ChannelUin, ChannelName ?? ChannelUin, ChannelType, Account?.Configuration.ConfigurationUID);

        [JsonIgnore]
        public IContact Sender => UserUIN == null ? null : JabberAccount.MakeContact(UserUIN, SenderName ?? UserUIN, IMContactType.Jabber, Account?.Configuration.ConfigurationUID);

        /// <summary>The message's id in the program: the account's id, the message's id and the uin of who wrote it, joined by '_'.</summary>
        [JsonIgnore]
        public string Uid => $"{AccountId}_{UniqueId}_{UserUIN}";

        /// <summary>The uin of who wrote it, as the account knows it.</summary>
        [JsonIgnore]
        public string AccountUid => UserUIN;

        /// <summary>The id of the account whose history holds it.</summary>
        [JsonIgnore]
        public string AccountId => Account?.Configuration.ConfigurationUID;

        /// <summary>The account whose history holds it.</summary>
        [JsonIgnore]
        public IIMAccount Account { get; set; }

        [JsonIgnore]
        public DateTime Date => Time;

        [JsonIgnore]
        public bool IsIncoming => Flags.HasFlag(IMFlags.Incoming);

        [JsonIgnore]
        public string Summary => Message;

        /// <summary>A copy of a message to keep.</summary>
        public static IMMessage From(IIMMessage message)
        {
            return new IMMessage
            {
                UniqueId = message.UniqueId,
                Message = message.Message ?? string.Empty,
                Time = message.Time,
                Flags = message.Flags,
                MessageType = message.MessageType,
                ChannelUin = message.ChannelIM?.Uin,
                ChannelType = message.ChannelIM?.ContactType ?? IMContactType.Jabber,
                ChannelName = message.Channel?.Caption,
                UserUIN = message.UserUIN,
                SenderName = message.Sender?.Caption,
                Thread = message.Thread ?? string.Empty,
                Subject = message.Subject ?? string.Empty,
                ThreadInfo = message.ThreadInfo,
                ReactionList = message.Reactions.ToList(),
                AttachmentList = message.Attachments.OfType<IMAttachment>().ToList(),
                Account = message.Account
            };
        }
    }
}
