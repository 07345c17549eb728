/*
 * Builds a MoveOutFromSpamCommand, which moves the messages to their account's Inbox and,
 * depending on the type, unblocks their senders.
 */
using System.Collections.Generic;
using MailClient.Storage.Application.Mail;
using MailClient.Utils;

namespace MailClient.UI.Commands
{
    /// <summary>Makes the command that moves messages out of Junk.</summary>
    public static class BaseMoveOutFromSpamCommandFactory
    {
        public static MailCommand CreateForMoveToInbox(IEnumerable<MailItem> mails, MoveOutFromSpamCommand.MoveToInboxType type, LongOperationService longOperationService)
        {
            return new MoveOutFromSpamCommand(mails, type, longOperationService);
        }
    }
}
