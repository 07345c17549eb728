using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MailClient.Mail;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Mail;
using MailClient.Storage.Mail;
using MailKit.Net.Smtp;
using MailKit.Security;

namespace MailClient.Accounts.Mail
{
    /// <summary>
    /// An account that sends and keeps mail: the addresses it sends as, its folders, and its
    /// Outbox, which Send hands to its SMTP server (MailAccountConfiguration.SmtpServer and
    /// SmtpPort) through MailKit.
    /// </summary>
    public class MailAccount : BindingAccountBase, IMailAccount, IAccountWithFolder
    {
        public MailAccount(AccountManager manager, MailAccountConfiguration configuration)
            : base(manager, configuration)
        {
        }

        public MailAccountConfiguration MailConfiguration => (MailAccountConfiguration)Configuration;

        /// <summary>The addresses it sends as.</summary>
        public override IEnumerable<MailAddress> MailAddresses => new[] { MailConfiguration.EmailAddress };

        /// <summary>
        /// Whether it keeps the kind of item a folder of that special type holds (the store makes
        /// the folder when asked): contacts, notes, events, tasks, else mail.
        /// </summary>
        public bool CanHaveSpecialFolder(SpecialFolderType type)
        {
            switch (type)
            {
                case SpecialFolderType.Contacts:
                    return AccountUtils.SupportsItemType(this, ItemType.Contact);
                case SpecialFolderType.Notes:
                    return AccountUtils.SupportsItemType(this, ItemType.Note);
                case SpecialFolderType.Calendar:
                    return AccountUtils.SupportsItemType(this, ItemType.Event);
                case SpecialFolderType.Tasks:
                    return AccountUtils.SupportsItemType(this, ItemType.Task);
                default:
                    return AccountUtils.SupportsItemType(this, ItemType.Mail);
            }
        }

        /// <summary>
        /// Sends every message of the Outbox to the SMTP server, each to the recipients its
        /// header names; a message sent goes to Sent, marked read. A failure (no server set, a
        /// server that refuses) leaves the rest in the Outbox and comes out as the exception.
        /// </summary>
        public void Send()
        {
            var outbox = this.GetSpecialFolder(SpecialFolderType.Outbox, false);
            if (outbox == null || outbox.MailItems.Count == 0)
                return;
            var sent = this.GetSpecialFolder(SpecialFolderType.Sent, true);
            using var client = new SmtpClient();
            client.Connect(MailConfiguration.SmtpServer, MailConfiguration.SmtpPort, SecureSocketOptions.None);
            foreach (var mail in outbox.MailItems.ToList())
            {
                client.Send(mail.MimeMessage);
                mail.SetFlags(mail.Flags | MailFlags.Read);
                outbox.MailItems.Move(mail, sent, CancellationToken.None);
            }
            client.Disconnect(true);
        }
    }
}
