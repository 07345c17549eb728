/*
 * A query condition on the item's folder flags. An item with no folder never matches.
 */
using MailClient.Storage.Application;
using MailClient.Storage.Application.Mail;

namespace MailClient.Storage.Query
{
    /// <summary>Items in folders having all of the flags.</summary>
    public class FolderFlagsQuery : QueryCondition
    {
        private readonly Folder.FolderFlags flags;

        public FolderFlagsQuery(Folder.FolderFlags flags)
        {
            this.flags = flags;
        }

        /// <summary>
        /// Every requested bit must be set. For example, flags A|B matches a folder with A|B|C but
        /// not one with only A. Zero flags matches any item that has a folder.
        /// </summary>
        public override bool Matches(MailItem item) => item.Folder != null && (item.Folder.dataObject.Flags & flags) == flags;
    }
}
