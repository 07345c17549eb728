using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using MailClient.Accounts;
using MailClient.Collections;
using MailClient.IM;

namespace MailClient.Storage.Application.IM
{
    /// <summary>
    /// The chat history of an account, kept in the data folder: IM/&lt;account id&gt;/&lt;conversation&gt;.json
    /// holds each conversation's messages (oldest first), and the files that came with them beside it.
    /// </summary>
    public class IMHistory
    {
        private static readonly object FileLock = new object();
        private readonly IIMAccount account;

        public IMHistory(IIMAccount account)
        {
            this.account = account;
        }

        /// <summary>Messages were kept in (Add) or taken out of (Remove) the history of an account (the sender).</summary>
        public static event EventHandler<NotifyCollectionChangedEventArgs<IMMessage>> MessagesChanged;

        /// <summary>The messages of all the account's conversations.</summary>
        public List<IMMessage> GetAllMessages()
        {
            var list = new List<IMMessage>();
            lock (FileLock)
            {
                if (!Directory.Exists(Folder))
                    return list;
                foreach (string path in Directory.GetFiles(Folder, "*.json"))
                    list.AddRange(JsonSerializer.Deserialize<List<IMMessage>>(File.ReadAllText(path)) ?? new List<IMMessage>());
            }
            foreach (var message in list)
                message.Account = account;
            return list;
        }

        /// <summary>The account's history folder.</summary>
        public string Folder => Path.Combine(Program.DataLocation, "IM", account.Configuration.ConfigurationUID);

        /// <summary>The folder the conversation's files are kept in.</summary>
        public string GetFilesFolder(string channelUin) => Path.Combine(Folder, FileName(channelUin) + ".files");

        private string GetPath(string channelUin) => Path.Combine(Folder, FileName(channelUin) + ".json");

        /// <summary>A file name for the address: its hash, as addresses hold characters file names can't.</summary>
        private static string FileName(string channelUin)
        {
            using (var sha = SHA1.Create())
                return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(channelUin.ToLowerInvariant())).Select(b => b.ToString("x2")));
        }

        /// <summary>The conversation's messages, oldest first.</summary>
        public List<IMMessage> GetMessages(string channelUin)
        {
            lock (FileLock)
            {
                string path = GetPath(channelUin);
                var list = File.Exists(path) ? JsonSerializer.Deserialize<List<IMMessage>>(File.ReadAllText(path)) ?? new List<IMMessage>() : new List<IMMessage>();
                foreach (var message in list)
                    message.Account = account;
                return list;
            }
        }

        private void Save(string channelUin, List<IMMessage> messages)
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(GetPath(channelUin), JsonSerializer.Serialize(messages.OrderBy(m => m.Time).ToList()));
        }

        /// <summary>
        /// Keeps the message in its conversation's history; one whose id is there already is not kept
        /// again. Returns the message kept, or null for a duplicate.
        /// </summary>
        public IMMessage AddIMMessage(IIMMessage message)
        {
            var kept = IMMessage.From(message);
            kept.Account = account;
            lock (FileLock)
            {
                var messages = GetMessages(kept.ChannelUin);
                if (kept.UniqueId != null && messages.Any(m => m.UniqueId == kept.UniqueId))
                    return null;
                messages.Add(kept);
                Save(kept.ChannelUin, messages);
            }
            MessagesChanged?.Invoke(account, new NotifyCollectionChangedEventArgs<IMMessage>(new[] { kept }, null));
            return kept;
        }

        /// <summary>The message of the conversation with the id; null without one.</summary>
        public IMMessage Find(string channelUin, string uniqueId) => GetMessages(channelUin).FirstOrDefault(m => m.UniqueId == uniqueId);

        /// <summary>Changes the message of the conversation with the id and keeps it; returns it, or null when there is none.</summary>
        public IMMessage Update(string channelUin, string uniqueId, Action<IMMessage> change)
        {
            IMMessage message;
            lock (FileLock)
            {
                var messages = GetMessages(channelUin);
                message = messages.FirstOrDefault(m => m.UniqueId == uniqueId);
                if (message == null)
                    return null;
                change(message);
                Save(channelUin, messages);
            }
            // Told as taken out and kept again, as it now is.
            MessagesChanged?.Invoke(account, new NotifyCollectionChangedEventArgs<IMMessage>(new[] { message }, new[] { message }));
            return message;
        }

        /// <summary>Takes the message out of the history (a draft that is sent or emptied).</summary>
        public void Remove(string channelUin, string uniqueId)
        {
            List<IMMessage> removed;
            lock (FileLock)
            {
                var messages = GetMessages(channelUin);
                removed = messages.Where(m => m.UniqueId == uniqueId).ToList();
                if (removed.Count == 0)
                    return;
                messages.RemoveAll(m => m.UniqueId == uniqueId);
                Save(channelUin, messages);
            }
            MessagesChanged?.Invoke(account, new NotifyCollectionChangedEventArgs<IMMessage>(null, removed));
        }

        /// <summary>The message holding the file with the id, and the file; nulls when no conversation has it.</summary>
        public (IMMessage, IMAttachment) FindAttachment(ulong oid)
        {
            if (!Directory.Exists(Folder))
                return (null, null);
            lock (FileLock)
            {
                foreach (string path in Directory.GetFiles(Folder, "*.json"))
                {
                    foreach (var message in JsonSerializer.Deserialize<List<IMMessage>>(File.ReadAllText(path)) ?? new List<IMMessage>())
                    {
                        var attachment = message.AttachmentList.FirstOrDefault(a => a.Oid == oid);
                        if (attachment != null)
                        {
                            message.Account = account;
                            return (message, attachment);
                        }
                    }
                }
            }
            return (null, null);
        }

        /// <summary>Deletes the conversation's history and its files.</summary>
        public void Delete(string channelUin)
        {
            List<IMMessage> removed;
            lock (FileLock)
            {
                removed = GetMessages(channelUin);
                File.Delete(GetPath(channelUin));
                if (Directory.Exists(GetFilesFolder(channelUin)))
                    Directory.Delete(GetFilesFolder(channelUin), true);
            }
            if (removed.Count > 0)
                MessagesChanged?.Invoke(account, new NotifyCollectionChangedEventArgs<IMMessage>(null, removed));
        }
    }
}
