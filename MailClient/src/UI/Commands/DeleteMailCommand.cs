/*
 * A command that removes messages from their folders' collections as a long operation. Undo is
 * unavailable and throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MailClient.Storage.Application.Mail;
using MailClient.Utils;

namespace MailClient.UI.Commands
{
    /// <summary>Takes messages out of the store for good; it cannot be undone.</summary>
    public class DeleteMailCommand : MailCommand
    {
        private readonly List<MailItem> mails;
        private readonly LongOperationService longOperationService;

        public DeleteMailCommand(IEnumerable<MailItem> mails, LongOperationService longOperationService)
        {
            // The messages are copied when the command is built, so later changes to the caller's
            // sequence do not affect it.
            this.mails = mails.ToList();
            this.longOperationService = longOperationService;
        }

        public override bool CanUndo => false;

        public override void Execute()
        {
            longOperationService.InitOperation(Resources.UI.Mail.DeletingMessages, cancellationToken =>
            {
                // Messages without a folder are skipped. Cancellation is checked before each
                // removal, so messages removed before a cancel stay removed.
                foreach (var mail in mails.Where(m => m.Folder != null))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    mail.Folder.MailItems.Remove(mail);
                }
            }, false);
        }

        public override void Undo() => throw new InvalidOperationException("Messages deleted for good cannot be put back.");
    }
}
