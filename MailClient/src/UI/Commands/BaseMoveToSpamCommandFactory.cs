/*
 * Builds a MoveToSpamCommand, which moves the messages to their account's Junk folder and,
 * depending on the type, blocks their senders.
 */
using System.Collections.Generic;
using MailClient.Storage.Application.Mail;
using MailClient.Utils;

namespace MailClient.UI.Commands
{
    /// <summary>Makes the command that moves messages to Junk.</summary>
    public static class BaseMoveToSpamCommandFactory
    {
        public static MailCommand Create(IEnumerable<MailItem> mails, MoveToSpamCommand.MoveToSpamType type, bool markRead, LongOperationService longOperationService)
        {
            return new MoveToSpamCommand(mails, type, markRead, longOperationService);
        }
    }
}
