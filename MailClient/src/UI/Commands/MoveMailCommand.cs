/*
 * The base move command. It resolves a target folder per message, optionally marks the message
 * read, and moves it there as a cancellable long operation. For each move that succeeds, it
 * records the source folder and the original flags. Undo walks that record backwards, restoring
 * flags and moving each message back. Subclasses use Mails, override Execute and Undo for their
 * side effects, and call the base methods for the move.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Mail;
using MailClient.Storage.Mail;
using MailClient.Utils;

namespace MailClient.UI.Commands
{
    /// <summary>
    /// Moves messages to the folder target gives for each (its account's Junk, Trash, Archive...),
    /// marking them read when asked; Undo puts them back with their flags.
    /// </summary>
    public class MoveMailCommand : MailCommand
    {
        private readonly List<MailItem> mails;
        /// <summary>
        /// Called once per message, so messages from different accounts each go to their own
        /// account's folder.
        /// </summary>
        private readonly Func<MailItem, Folder> target;
        private readonly bool markRead;
        private readonly LongOperationService longOperationService;
        private readonly bool allowUndo;
        /// <summary>
        /// One entry per message actually moved, in move order. This list is the state that Undo
        /// works from.
        /// </summary>
        private readonly List<(MailItem Mail, Folder Source, MailFlags Flags)> done = new List<(MailItem, Folder, MailFlags)>();

        public MoveMailCommand(IEnumerable<MailItem> mails, Func<MailItem, Folder> target, bool markRead, LongOperationService longOperationService, bool allowUndo)
        {
            this.mails = mails.ToList();
            this.target = target;
            this.markRead = markRead;
            this.longOperationService = longOperationService;
            this.allowUndo = allowUndo;
        }

        /// <summary>The messages the command works on.</summary>
        protected IReadOnlyList<MailItem> Mails => mails;

        public override bool CanUndo => allowUndo && done.Count > 0;

        public override void Execute()
        {
            // A new Execute discards the previous record, so Undo covers only the latest run.
            done.Clear();
            longOperationService.InitOperation(Resources.UI.Forms.MovingItems, cancellationToken =>
            {
                foreach (var mail in mails)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    var source = mail.Folder;
                    var folder = target(mail);
                    // Messages with no current folder or no target, or already in the target, are
                    // neither moved nor recorded.
                    if (source == null || folder == null || folder == source)
                        continue;
                    // The flags are captured before Read is added, so Undo restores the exact
                    // previous flags.
                    var flags = mail.Flags;
                    if (markRead)
                        mail.SetFlags(flags | MailFlags.Read);
                    source.MailItems.Move(mail, folder, cancellationToken);
                    // The entry is recorded only after Move returns. A move that throws, or a
                    // cancellation, leaves that message out of the record.
                    done.Add((mail, source, flags));
                }
            }, false);
        }

        public override void Undo()
        {
            // Moves are undone in reverse order. Each message is moved from wherever it is now,
            // and one that no longer has a folder is skipped.
            foreach (var (mail, source, flags) in Enumerable.Reverse(done))
            {
                if (mail.Folder == null)
                    continue;
                mail.SetFlags(flags);
                mail.Folder.MailItems.Move(mail, source, CancellationToken.None);
            }
            done.Clear();
        }
    }
}
