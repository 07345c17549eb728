/*
 * Moves messages to their account's Inbox. Depending on the type, it first removes their senders'
 * address or domain entries from the blocked-senders setting. Only entries that were actually in
 * the list are remembered, so Undo restores exactly those after the base move is undone.
 */
using System.Collections.Generic;
using System.Linq;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Mail;
using MailClient.Utils;

namespace MailClient.UI.Commands
{
    /// <summary>
    /// Moves messages out of Junk to their account's Inbox; with InboxAndRemoveBlackListEmail or
    /// InboxAndRemoveBlackListDomain their senders' addresses or domains are no longer blocked,
    /// and Undo blocks them again.
    /// </summary>
    public class MoveOutFromSpamCommand : MoveMailCommand
    {
        public enum MoveToInboxType
        {
            Inbox,
            InboxAndRemoveBlackListEmail,
            InboxAndRemoveBlackListDomain
        }

        private readonly MoveToInboxType type;
        /// <summary>
        /// Only the entries this Execute removed. Entries that were never blocked are not re-added
        /// by Undo.
        /// </summary>
        private readonly List<string> unblocked = new List<string>();

        public MoveOutFromSpamCommand(IEnumerable<MailItem> mails, MoveToInboxType type, LongOperationService longOperationService)
            : base(mails, m => m.Folder?.Account?.FolderCache.GetSpecialFolder(SpecialFolderType.Inbox, true), false, longOperationService, true)
        {
            this.type = type;
        }

        public override void Execute()
        {
            unblocked.Clear();
            if (type != MoveToInboxType.Inbox)
            {
                var list = Program.Settings.BlockedSenders;
                // Entries are computed per message, nulls are dropped and duplicates collapse, so
                // a sender appearing in many messages is removed once.
                foreach (var entry in Mails.Select(m => BlockedSenders.Entry(m, type == MoveToInboxType.InboxAndRemoveBlackListDomain)).Where(e => e != null).Distinct())
                    if (list.Remove(entry))
                        unblocked.Add(entry);
                // The edited list is assigned back to the setting, and the move starts only after
                // this.
                Program.Settings.BlockedSenders = list;
            }
            base.Execute();
        }

        public override void Undo()
        {
            base.Undo();
            // Distinct keeps an entry that was re-blocked in the meantime from appearing twice.
            Program.Settings.BlockedSenders = Program.Settings.BlockedSenders.Concat(unblocked).Distinct().ToList();
            unblocked.Clear();
        }
    }
}
