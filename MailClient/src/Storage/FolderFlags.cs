namespace MailClient.Storage
{
    /// <summary>The names under which queries read a folder's flags (Folder.FolderFlags).</summary>
    public static class FolderFlags
    {
        /// <summary>A folder the program keeps for itself.</summary>
        public const MailClient.Storage.Application.Folder.FolderFlags Internal = MailClient.Storage.Application.Folder.FolderFlags.Internal;
    }
}
