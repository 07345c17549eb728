using System.Collections.Generic;
using System.Linq;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Mail;
using MailClient.Utils;

namespace MailClient.UI.Commands
{
    /// <summary>Makes the command that deletes messages.</summary>
    public static class BaseMoveToTrashCommandFactory
    {
        /// <summary>
        /// With moveToTrash, messages go to their account's Trash (or to trash when given), and those
        /// already in Trash are deleted for good; without it, all are deleted for good. With
        /// markDeletedOnly they are only marked deleted where they are.
        /// </summary>
        public static MailCommand Create(IEnumerable<MailItem> mails, bool moveToTrash, bool markDeletedOnly, bool markRead, LongOperationService longOperationService, bool allowUndo, Folder trash)
        {
            var list = mails.ToList();
            if (markDeletedOnly)
                return new MarkDeletedCommand(list, markRead, allowUndo);
            Folder TrashOf(MailItem m) => trash ?? m.Folder?.Account?.FolderCache.GetSpecialFolder(SpecialFolderType.Trash, true);
            if (!moveToTrash || list.All(m => m.Folder != null && m.Folder == TrashOf(m)))
                return new DeleteMailCommand(list, longOperationService);
            return new MoveMailCommand(list.Where(m => m.Folder != TrashOf(m)), TrashOf, markRead, longOperationService, allowUndo);
        }
    }
}
