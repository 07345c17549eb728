/*
 * Moves messages to their account's Junk folder. Depending on the type, it first adds their
 * senders' addresses or domains to the blocked-senders setting. Only entries that were not already
 * listed are recorded, so Undo removes just those after the base move is undone.
 */
using System.Collections.Generic;
using System.Linq;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Mail;
using MailClient.Utils;

namespace MailClient.UI.Commands
{
    /// <summary>
    /// Moves messages to their account's Junk folder; with SpamAndBlackListEmail or
    /// SpamAndBlackListDomain their senders' addresses or domains are blocked too
    /// (Settings.BlockedSenders), and Undo unblocks them.
    /// </summary>
    public class MoveToSpamCommand : MoveMailCommand
    {
        public enum MoveToSpamType
        {
            Spam,
            SpamAndBlackListEmail,
            SpamAndBlackListDomain
        }

        private readonly MoveToSpamType type;
        /// <summary>
        /// Entries added by the latest Execute. Entries that were already blocked are left out so
        /// Undo keeps them.
        /// </summary>
        private readonly List<string> blocked = new List<string>();

        public MoveToSpamCommand(IEnumerable<MailItem> mails, MoveToSpamType type, bool markRead, LongOperationService longOperationService)
            : base(mails, m => m.Folder?.Account?.FolderCache.GetSpecialFolder(SpecialFolderType.Junk, true), markRead, longOperationService, true)
        {
            this.type = type;
        }

        public override void Execute()
        {
            blocked.Clear();
            if (type != MoveToSpamType.Spam)
            {
                var list = Program.Settings.BlockedSenders;
                foreach (var entry in Mails.Select(m => BlockedSenders.Entry(m, type == MoveToSpamType.SpamAndBlackListDomain)).Where(e => e != null).Distinct())
                    if (!list.Contains(entry))
                    {
                        list.Add(entry);
                        blocked.Add(entry);
                    }
                // The edited list is assigned back to the setting before the move runs.
                Program.Settings.BlockedSenders = list;
            }
            base.Execute();
        }

        public override void Undo()
        {
            base.Undo();
            // Except also collapses duplicate entries in the remaining list.
            Program.Settings.BlockedSenders = Program.Settings.BlockedSenders.Except(blocked).ToList();
            blocked.Clear();
        }
    }
}
