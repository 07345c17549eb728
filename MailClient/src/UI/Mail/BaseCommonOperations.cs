using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MailClient.Accounts;
using MailClient.Attachments;
using MailClient.Mail;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Mail;
using MailClient.UI.Controls;
using MailClient.Utils;

namespace MailClient.UI.Mail
{
    /// <summary>
    /// The mail and attachment operations that need no window: file names of saved mails, the
    /// list of senders whose blocked content is shown, read marking on moves, receipts, and the
    /// attachments of events and tasks as mail attachments.
    /// </summary>
    public class BaseCommonOperations
    {
        private readonly LongOperationService longOperationService;
        private readonly IAppInteractionController interactionController;
        private readonly AccountManager accountManager;

        public BaseCommonOperations(LongOperationService longOperationService, IAppInteractionController interactionController, AccountManager accountManager)
        {
            this.longOperationService = longOperationService;
            this.interactionController = interactionController;
            this.accountManager = accountManager;
        }

        /// <summary>
        /// The sign-in an item's attachments are read with: its folder's account's, when that
        /// account keeps a user name; none for the local store.
        /// </summary>
        public void GetCredentials(IAttachmentsItem attachmentsItem, out string credentialsHost, out Credentials credentials)
        {
            credentialsHost = null;
            credentials = null;

            IAccount account = attachmentsItem?.Folder?.Account;
            if (account?.Configuration?.Credentials != null && !string.IsNullOrEmpty(account.Configuration.Credentials.Username))
            {
                credentialsHost = account.Configuration.AccountName;
                credentials = new Credentials(account.Configuration, interactionController);
            }
        }

        /// <summary>The item's file attachments, read into mail attachments.</summary>
        public Task<List<MailClient.Mail.Attachment>> ConvertToMailAttachments(IAttachmentsItem attachmentsItem, CancellationToken cancellationToken)
        {
            return Task.Run(() =>
            {
                var result = new List<MailClient.Mail.Attachment>();
                foreach (IAttachment attachment in attachmentsItem.Attachments)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    if (attachment.AttachmentType != AttachmentType.File)
                        continue;
                    using (var content = attachment.ContentStream)
                    using (var buffer = new System.IO.MemoryStream())
                    {
                        content.CopyTo(buffer);
                        result.Add(new MailClient.Mail.Attachment(attachment.Filename ?? "attachment.bin", buffer.ToArray()));
                    }
                }
                return result;
            }, cancellationToken);
        }

        /// <summary>The subject as the file name of a saved mail ("Untitled.eml" without one).</summary>
        public static string GenerateFileNameSimple(IMail mail)
        {
            string subject = mail.Envelope.Subject;
            return (string.IsNullOrWhiteSpace(subject) ? "Untitled" : subject.Trim()) + ".eml";
        }

        /// <summary>The date, sender and subject as the file name of a mail saved among others.</summary>
        public static string GenerateFileName(IMail mail)
        {
            var name = new StringBuilder();
            name.Append(mail.Envelope.OriginationDate.ToString("yyyy-MM-dd HHmm"));
            string from = mail.Envelope.From?.Address;
            if (!string.IsNullOrEmpty(from))
                name.Append(" - ").Append(from);
            name.Append(" - ").Append(GenerateFileNameSimple(mail));
            return name.ToString();
        }

        /// <summary>Whether the address is on the list of senders whose blocked content is shown.</summary>
        public static bool IsUnsafeContentWhitelistedAddress(string address, AccountManager accountManager)
        {
            return !string.IsNullOrEmpty(address) && HasAddress(accountManager.UnsafeContentWhitelistFolder, address);
        }

        /// <summary>Whether the address belongs to one of the user's contacts.</summary>
        public static bool IsUnsafeContentWhitelistedContact(string address, AccountManager accountManager)
        {
            if (string.IsNullOrEmpty(address) || Program.DataStore == null)
                return false;

            return Program.DataStore.Folders
                .Where(f => f.Type == ItemType.Contact && f != accountManager.UnsafeContentWhitelistFolder)
                .Any(f => HasAddress(f, address));
        }

        private static bool HasAddress(Folder folder, string address)
        {
            return folder != null && folder.ContactItems.Any(c => c.Card.Emails.Any(e => string.Equals(e, address, StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>
        /// Whether a reply or forward of originalMail hides the original's external images, and
        /// whether the composer may offer to add its sender to the list that shows them.
        /// </summary>
        public static (bool hideExternalImages, bool queryWhitelistUnsafeContentAddress) ComposeShowUnsafeContent(MailClient.Settings.Client.Settings settings, AccountManager accountManager, IMail originalMail)
        {
            if (originalMail == null)
                return (false, false);

            if (originalMail is MailItem item && item.Flags.HasFlag(Storage.Mail.MailFlags.UnsafeContentUnblocked))
                return (false, false);

            string from = originalMail.Envelope.From?.Address;
            if (IsUnsafeContentWhitelistedAddress(from, accountManager) || IsUnsafeContentWhitelistedContact(from, accountManager))
                return (false, false);

            return (true, !string.IsNullOrEmpty(from));
        }

        /// <summary>Takes messages still waiting in an Outbox back to their account's Drafts folder.</summary>
        public static void UndoSend(AccountManager accountManager, IEnumerable<MailItem> messages)
        {
            foreach (MailItem message in messages.ToList())
            {
                if (message.Folder?.SpecialType != SpecialFolderType.Outbox)
                    continue;

                Folder drafts = (message.Folder.Account as IAccountWithFolder)?.FolderCache.GetSpecialFolder(SpecialFolderType.Drafts);
                if (drafts != null)
                    message.Folder.MailItems.Move(message, drafts, CancellationToken.None);
            }
        }

        /// <summary>Adds a search folder that finds the mails from and to the address.</summary>
        public static void CreateSearchFolderFromMailAddress(MailAddress address, AccountManager accountManager)
        {
            Program.DataStore.AddSearchFolder(string.IsNullOrEmpty(address.Name) ? address.Address : address.Name, address.Address);
        }

        /// <summary>
        /// Marks the mails read when they are moved to the deleted items, junk or archive folder
        /// and the settings ask for it.
        /// </summary>
        public static void MarkAsReadIfNecessary(AccountManager accountManager, IEnumerable<MailItem> mails, Folder targetFolder, MailClient.Settings.Client.Settings settings)
        {
            bool mark = targetFolder.SpecialType switch
            {
                SpecialFolderType.Trash => settings.MarkMessagesReadMovedToTrash,
                SpecialFolderType.SpamFolder => settings.MarkMessagesReadMovedToSpam,
                SpecialFolderType.Archive => settings.MarkMessagesReadMovedToArchive,
                _ => false
            };

            if (!mark)
                return;

            foreach (MailItem mail in mails)
                mail.Flags |= Storage.Mail.MailFlags.Read;
        }

        /// <summary>
        /// Puts a read receipt for message into the account's Outbox: a short text to the address
        /// the message asked receipts for (its Disposition-Notification-To), and sends the
        /// Outbox when sendImmediately.
        /// </summary>
        public static void SendReadReceipt(MailItem message, IMailAccount account, string text, bool sendImmediately)
        {
            string to = message.MimeMessage.Headers[MimeKit.HeaderId.DispositionNotificationTo];
            if (string.IsNullOrEmpty(to) || !MimeKit.InternetAddress.TryParse(to, out MimeKit.InternetAddress recipient))
                throw new ArgumentException(Resources.UI.Mail.NoReadReceiptAddress);

            MailAddress from = account.MailConfiguration.EmailAddress;
            var receipt = new MimeKit.MimeMessage();
            receipt.From.Add(new MimeKit.MailboxAddress(from.Name ?? string.Empty, from.Address));
            receipt.To.Add(recipient);
            receipt.Subject = "Read: " + message.Envelope.Subject;
            if (!string.IsNullOrEmpty(message.MimeMessage.MessageId))
                receipt.InReplyTo = message.MimeMessage.MessageId;
            receipt.Body = new MimeKit.TextPart("plain")
            {
                Text = string.Format(text ?? string.Empty, message.Envelope.Subject, message.Envelope.OriginationDate, from.Address)
            };

            Folder outbox = ((IAccountWithFolder)account).FolderCache.GetSpecialFolder(SpecialFolderType.Outbox, true);
            outbox.MailItems.Add(new MailItem(new MailParser(receipt)));
            message.Flags |= Storage.Mail.MailFlags.OutNoMDNSentFlagged;

            if (sendImmediately && account is MailClient.Accounts.Mail.MailAccount mailAccount)
                mailAccount.Send();
        }

        /// <summary>
        /// The script that shows in the reading pane whether a message was signed (and the
        /// signature is valid) and encrypted; with refresh, notes shown before are hidden first.
        /// </summary>
        public static string GetCryptoJS(ICryptographicDecoder decoder, string messageId, bool refresh)
        {
            string id = System.Web.HttpUtility.JavaScriptStringEncode(messageId);
            var js = new StringBuilder();
            if (refresh)
            {
                foreach (string info in new[] { "info_signed", "info_signature_warning", "info_encrypted", "info_encryption_warning", "info_encryption_password" })
                    js.Append("hideAdditionalInfo('").Append(id).Append("', '").Append(info).Append("');");
            }
            foreach (var info in GetCryptoInfo(decoder))
            {
                if (info.Value != null)
                    js.Append("messageContainer('").Append(id).Append("').querySelector('.").Append(info.Key).Append(" .info_content').innerHTML = '").Append(System.Web.HttpUtility.JavaScriptStringEncode(info.Value)).Append("';");
                js.Append("showAdditionalInfo('").Append(id).Append("', '").Append(info.Key).Append("');");
            }
            return js.ToString();
        }

        /// <summary>
        /// The banners of a decoded message, with their content (null: the page's own): who signed
        /// it (the signed_by link) or that its signature has a problem, and whom it was encrypted
        /// for (the encrypted link) or, when no key of theirs is kept, that its encryption has a problem.
        /// </summary>
        public static Dictionary<string, string> GetCryptoInfo(ICryptographicDecoder decoder)
        {
            var infos = new Dictionary<string, string>();
            if (decoder.IsSigned && decoder.SignatureValid)
                infos["info_signed"] = "<a href='info:signed_by/'>" + MailClient.HtmlConversion.HtmlConversion.HtmlEscape(string.Format(Resources.Security_base.SignedBy, string.Join(", ", decoder.Info.Signature.Certificates.Select(c => c.FriendlyIdentification)))) + "</a>";
            else if (decoder.IsSigned)
                infos["info_signature_warning"] = null;
            if (decoder.IsEncrypted && decoder.MimeMessage?.Body is MimeKit.Cryptography.MultipartEncrypted)
                infos["info_encryption_warning"] = null;
            else if (decoder.IsEncrypted)
                infos["info_encrypted"] = "<a href='info:encrypted/'>" + MailClient.HtmlConversion.HtmlConversion.HtmlEscape(Resources.Security_base.EncryptedFor + " " + string.Join(", ", decoder.Info.Encryption.Recipients)) + "</a>";
            return infos;
        }

        /// <summary>
        /// Takes the attachments out of the stored mail: the message is kept again without
        /// those parts, in place of the old one; gives the mail kept.
        /// </summary>
        public static MailItem RemoveAttachments(MailItem mail, IList<MailClient.Mail.Attachment> attachments, CancellationToken cancellationToken)
        {
            var names = new HashSet<string>(attachments.Select(a => a.FileName).Where(n => n != null));
            MimeKit.MimeMessage message;
            using (var stream = new System.IO.MemoryStream())
            {
                mail.MimeMessage.WriteTo(stream);
                stream.Position = 0;
                message = MimeKit.MimeMessage.Load(stream);
            }

            var iterator = new MimeKit.MimeIterator(message);
            var remove = new List<(MimeKit.Multipart parent, MimeKit.MimeEntity part)>();
            while (iterator.MoveNext())
            {
                if (iterator.Parent is MimeKit.Multipart parent && iterator.Current is MimeKit.MimePart part && part.IsAttachment && part.FileName != null && names.Contains(part.FileName))
                    remove.Add((parent, part));
            }
            foreach (var (parent, part) in remove)
                parent.Remove(part);

            cancellationToken.ThrowIfCancellationRequested();
            Folder folder = mail.Folder;
            var replacement = new MailItem(new MailParser(message));
            folder.MailItems.Add(replacement);
            replacement.Flags = mail.Flags;
            folder.MailItems.Delete(mail, true, cancellationToken);
            return replacement;
        }

        /// <summary>The part of a mail that is shown: its HTML or text body.</summary>
        public static IDisplayInformation GetBestDisplayInformation(MailView mailView)
        {
            return mailView.GetBestDisplayInformation(false);
        }

        /// <summary>The date the user sees for a mail: when it was sent, else when it came.</summary>
        public static DateTime GetMailUIDate(IMail mail)
        {
            if (mail.Envelope.OriginationDate != DateTime.MinValue)
                return mail.Envelope.OriginationDate;
            return mail is MailItem item ? item.ReceivedDate : DateTime.MinValue;
        }
    }
}
