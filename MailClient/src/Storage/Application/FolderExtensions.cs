namespace MailClient.Storage.Application
{
    public static class FolderExtensions
    {
        /// <summary>
        /// Whether mail in the folder may be put in the Archive: a mail folder of the store that is
        /// not the Archive itself, nor Trash, Junk, Drafts, Outbox or Sent. False for no folder.
        /// </summary>
        public static bool IsArchivableFolder(this Folder folder)
        {
            if (folder == null || !folder.HasPhysicalDataObject || (folder.Type & ItemType.Mail) == 0)
                return false;
            switch (folder.SpecialType)
            {
                case SpecialFolderType.Archive:
                case SpecialFolderType.Trash:
                case SpecialFolderType.Junk:
                case SpecialFolderType.Drafts:
                case SpecialFolderType.Outbox:
                case SpecialFolderType.Sent:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Whether the folder shows mail by label rather than holding it: the account's folder of
        /// all its mail, or a folder of a category (label). False for no folder.
        /// </summary>
        public static bool IsGmailAllOrLabelFolder(this Folder folder)
        {
            return folder != null && (folder == folder.Account?.FolderCache.AllItemFolder || folder.AssociatedCategoryName != null);
        }
    }
}
