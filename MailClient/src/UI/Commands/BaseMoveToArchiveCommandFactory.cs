/*
 * Builds a move command whose target is the message's account's Archive folder. Messages with no
 * folder or no account resolve to null and are skipped by the move. Undo is allowed.
 */
using System.Collections.Generic;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Mail;
using MailClient.Utils;

namespace MailClient.UI.Commands
{
    /// <summary>Makes the command that moves messages to their account's Archive folder.</summary>
    public static class BaseMoveToArchiveCommandFactory
    {
        public static MailCommand Create(IEnumerable<MailItem> mails, bool markRead, LongOperationService longOperationService)
        {
            return new MoveMailCommand(mails, m => m.Folder?.Account?.FolderCache.GetSpecialFolder(SpecialFolderType.Archive, true), markRead, longOperationService, true);
        }
    }
}
