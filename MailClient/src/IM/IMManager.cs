using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using MailClient.Accounts;
using MailClient.Accounts.IM;
using MailClient.Collections;
using MailClient.Contact;
using MailClient.Emoji.Slack;
using MailClient.Protocols.Jabber;
using MailClient.Storage.Application.IM;

namespace MailClient.IM
{
    /// <summary>
    /// The program's chat services: it keeps what the chat accounts send and receive in their
    /// history (IMHistory, in the data folder), tells the chat views (the events below), sends for
    /// them, and opens chats (ChatStarted, which the main window's chat view handles).
    /// </summary>
    public class IMManager
    {
        public static IMManager Instance { get; } = new IMManager();

        private readonly List<IIMAccount> attached = new List<IIMAccount>();

        private IMManager()
        {
        }

        public FileTransferManager FileTransferManager { get; } = new FileTransferManager();

        /// <summary>Messages came, or messages shown changed (corrected, taken back, reacted to): as the history now keeps them.</summary>
        public event EventHandler<ItemWithAccountEventArgs<IIMMessage>> IMMessagesReceived;

        /// <summary>A message the user sent was sent, and kept.</summary>
        public event EventHandler<IMMessageEventArgs> IMMessageSent;

        public event EventHandler<IMChatStateChangedEventArgs> IMChatStateChanged;

        public event EventHandler<IMHistoryDeletedEventArgs> IMHistoryDeleted;

        /// <summary>The last message read of a conversation changed.</summary>
        public event EventHandler<ContactIM> LastReadChanged;

        /// <summary>A chat was asked for (StartChat, ShowMessage); the chat view shows it.</summary>
        public event EventHandler<ChatStartedEventArgs> ChatStarted;

        /// <summary>Follows the chat accounts of the manager, those added later among them.</summary>
        public void Attach(AccountManager manager)
        {
            foreach (var account in manager.Accounts.OfType<IIMAccount>())
                Attach(account);
            manager.Accounts.CollectionChanged += (s, e) =>
            {
                foreach (var account in (e.NewItems ?? Enumerable.Empty<IAccount>()).OfType<IIMAccount>())
                    Attach(account);
                foreach (var account in (e.OldItems ?? Enumerable.Empty<IAccount>()).OfType<IIMAccount>())
                    Detach(account);
            };
        }

        public void Attach(IIMAccount account)
        {
            lock (attached)
            {
                if (attached.Contains(account))
                    return;
                attached.Add(account);
            }
            account.MessageReceived += Account_MessageReceived;
            account.MessageChanged += Account_MessageChanged;
            account.ChatStateChanged += Account_ChatStateChanged;
        }

        private void Detach(IIMAccount account)
        {
            lock (attached)
                attached.Remove(account);
            account.MessageReceived -= Account_MessageReceived;
            account.MessageChanged -= Account_MessageChanged;
            account.ChatStateChanged -= Account_ChatStateChanged;
        }

        private void Account_MessageReceived(object sender, IMMessageEventArgs e)
        {
            var kept = new IMHistory((IIMAccount)sender).AddIMMessage(e.Message);
            if (kept == null)
                return;
            if (kept.Flags.HasFlag(IMFlags.Outgoing))
                IMMessageSent?.Invoke(this, new IMMessageEventArgs(kept));
            else
                IMMessagesReceived?.Invoke(this, new ItemWithAccountEventArgs<IIMMessage>((IIMAccount)sender, new IIMMessage[] { kept }));
        }

        private void Account_MessageChanged(object sender, IMMessageChangedEventArgs e)
        {
            var changed = new IMHistory((IIMAccount)sender).Update(e.ChannelIM.Uin, e.MessageId, message =>
            {
                switch (e.Change)
                {
                    case IMMessageChange.Edited:
                        message.Message = e.Text;
                        message.Flags |= IMFlags.Edited;
                        break;
                    case IMMessageChange.Deleted:
                        message.Flags |= IMFlags.Deleted;
                        break;
                    case IMMessageChange.Reactions:
                        message.ReactionList.RemoveAll(r => r.UserUin == e.UserUin);
                        message.ReactionList.AddRange(e.Reactions.Select(r => new ItemReaction(SlackEmojiParser.Instance.GetSlackEmojiShortName(r) ?? r, e.UserUin)));
                        break;
                }
            });
            if (changed != null)
                IMMessagesReceived?.Invoke(this, new ItemWithAccountEventArgs<IIMMessage>((IIMAccount)sender, new IIMMessage[] { changed }));
        }

        private void Account_ChatStateChanged(object sender, IMChatStateChangedEventArgs e)
        {
            IMChatStateChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Hands the message to the account to send (a correction of the one named by its UniqueId,
        /// or a new one, which is then kept and raised as sent); completed is called when it has gone
        /// or failed. False when the account is not connected (nothing is sent then).
        /// </summary>
        public bool SendMessage(IIMAccount account, IIMMessage message, Action<CompletionEventArgs> completed)
        {
            if (!account.IsConnected())
                return false;
            var channel = message.ChannelIM ?? JabberAccount.GetContactIM(message.Channel);
            // An account without HTML messages sends, and the history keeps, the composer's text.
            string text = account.Capabilities.HasFlag(IMAccountCapabilities.SupportsHtmlMessages) ? message.Message : PlainText(message.Message);
            // Its sender is the user (the chat view gives the channel), named as the server's copies of the user's messages are.
            var sender = JabberAccount.MakeContact(account.UserUin, account.UserUin.Split('@')[0], accountId: account.Configuration.ConfigurationUID);
            var toSend = new IMMessageComposer(channel.ContactOid, message.Channel, sender, channel.IMType, account.UserUin,
                IMFlags.Sent | (channel.ContactType == IMContactType.MultiUserChannelType ? IMFlags.Broadcast : IMFlags.None), message.Time,
                message.Thread, message.Subject, text,
                MessageType.SentMessage | (string.IsNullOrEmpty(message.Thread) ? MessageType.None : MessageType.ThreadReply), message.UniqueId,
                message.Attachments, message.Reactions, message.ThreadInfo)
            {
                ChannelIM = channel,
                Account = account
            };
            Task.Run(async () =>
            {
                try
                {
                    string id = await account.SendMessage(toSend).ConfigureAwait(false);
                    if (string.IsNullOrEmpty(message.UniqueId))
                    {
                        toSend.UniqueId = id;
                        var kept = new IMHistory(account).AddIMMessage(toSend);
                        if (kept != null)
                            IMMessageSent?.Invoke(this, new IMMessageEventArgs(kept));
                    }
                    completed?.Invoke(new CompletionEventArgs(CompletionStatus.Success));
                }
                catch (IOException)
                {
                    completed?.Invoke(new CompletionEventArgs(CompletionStatus.Error));
                }
            });
            return true;
        }

        /// <summary>The text of the composer's HTML: its lines, and a picture (a GIF picked) as its address.</summary>
        internal static string PlainText(string html) =>
            HtmlConversion.HtmlConversion.MakePlainTextFromHtml(Regex.Replace(html, @"<img\b[^>]*?\bsrc\s*=\s*(['""])(.*?)\1[^>]*>", "$2", RegexOptions.IgnoreCase));

        /// <summary>Tells the conversation the user's typing state (when the account is connected).</summary>
        public void SendChatStateChangeNotification(IIMAccount account, ContactIM channel, string thread, ChatStateType state)
        {
            if (account.IsConnected() && channel != null)
                account.SendChatState(channel, thread, state);
        }

        /// <summary>The replies of the thread as the history keeps them, oldest first; with includeParent, the message that started it first.</summary>
        public List<IIMMessage> GetThreadReplies(IIMAccount account, ContactIM channel, string thread, bool includeParent)
        {
            if (channel == null || string.IsNullOrEmpty(thread))
                return new List<IIMMessage>();
            return new IMHistory(account).GetMessages(channel.Uin)
                .Where(m => m.Thread == thread || (includeParent && m.UniqueId == thread))
                .Cast<IIMMessage>()
                .ToList();
        }

        /// <summary>Records the last message of the conversation the user has read.</summary>
        public void SetLastRead(ContactIM channel, string messageId)
        {
            channel.LastRead = messageId;
            LastReadChanged?.Invoke(this, channel);
        }

        /// <summary>Deletes the conversation's history.</summary>
        public void DeleteHistory(IIMAccount account, ContactIM channel)
        {
            new IMHistory(account).Delete(channel.Uin);
            IMHistoryDeleted?.Invoke(this, new IMHistoryDeletedEventArgs(channel.Uin, false));
        }

        /// <summary>Shows the chat with the channel (the thread of it, when given) in the chat view.</summary>
        public void StartChat(Control owner, IIMAccount account, IContact channel, string thread = null, bool showThreadReplies = false)
        {
            Show(owner, account, channel, thread, null, showThreadReplies);
        }

        /// <summary>Shows the chat with the channel at the message.</summary>
        public void ShowMessage(Control owner, IContact channel, string messageId)
        {
            var channelIM = JabberAccount.GetContactIM(channel);
            IIMAccount account;
            lock (attached)
                account = attached.FirstOrDefault(a => new IMHistory(a).Find(channelIM.Uin, messageId) != null) ?? attached.FirstOrDefault();
            if (account != null)
                Show(owner, account, channel, null, messageId, false);
        }

        private void Show(Control owner, IIMAccount account, IContact channel, string thread, string messageId, bool showThreadReplies)
        {
            var channelIM = JabberAccount.GetContactIM(channel);
            var properties = new ChatProperties(account, channel, channelIM, thread)
            {
                ShowThreadReplies = showThreadReplies,
                MessageId = messageId
            };
            ChatStarted?.Invoke(this, new ChatStartedEventArgs(owner, properties, new LocalHistoryProvider(account, channelIM, thread, messageId)));
        }

        /// <summary>
        /// The file of the account's history with the id, downloaded into the conversation's files
        /// folder when it is not there yet (as an incoming transfer); its path.
        /// </summary>
        public async Task<string> FetchAttachment(ulong fileId, IIMAccount account)
        {
            var history = new IMHistory(account);
            var (message, attachment) = history.FindAttachment(fileId);
            if (attachment == null)
                throw new FileNotFoundException("The chat file is not in the history.");
            if (attachment.Path != null && File.Exists(attachment.Path))
                return attachment.Path;
            string folder = history.GetFilesFolder(message.ChannelUin);
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, fileId.ToString("x16") + "_" + Path.GetFileName(attachment.Filename));
            using (var http = new HttpClient())
            using (var response = await http.GetAsync(attachment.Url, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false))
            {
                response.EnsureSuccessStatusCode();
                var transfer = FileTransferManager.AddTransfer(account, attachment.Filename, path, response.Content.Headers.ContentLength ?? -1,
                    FileTransferDirection.Incoming, fileId.ToString(), null, message.ChannelUin, message.Thread);
                using (var source = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                using (var target = File.Create(path))
                    await transfer.CopyAsync(source, target).ConfigureAwait(false);
                if (transfer.State != IMFileTransfer.FileTransferState.Completed)
                {
                    File.Delete(path);
                    throw new IOException("The chat file " + attachment.Filename + " could not be downloaded.");
                }
            }
            history.Update(message.ChannelUin, message.UniqueId, m => m.AttachmentList.First(a => a.Oid == fileId).Path = path);
            return path;
        }

        /// <summary>Downloads the file (when needed) and opens it with the program the system has for it.</summary>
        public async void OpenAttachment(ulong fileId, IIMAccount account, Control owner)
        {
            try
            {
                string path = await FetchAttachment(fileId, account);
                Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
            }
            catch (Exception ex) when (ex is IOException || ex is HttpRequestException || ex is System.ComponentModel.Win32Exception)
            {
                MessageBox.Show(owner, ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>Downloads the file (when needed) and saves a copy where the user chooses.</summary>
        public async void DownloadAttachment(ulong fileId, IIMAccount account, Control owner)
        {
            try
            {
                string path = await FetchAttachment(fileId, account);
                using (var dialog = new SaveFileDialog { FileName = Path.GetFileName(path).Substring(17), RestoreDirectory = true })
                {
                    if (dialog.ShowDialog(owner) == DialogResult.OK)
                        File.Copy(path, dialog.FileName, true);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is HttpRequestException)
            {
                MessageBox.Show(owner, ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
