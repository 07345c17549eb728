namespace MailClient.Storage.Application
{
    /// <summary>
    /// The values of a folder's Type: the kinds of item it holds, and the bits of the folders that
    /// hold none themselves (an account's root folder, a folder that only holds folders).
    /// </summary>
    public static class FolderType
    {
        public const ItemType Inbox = ItemType.Mail;

        public const ItemType Mail = ItemType.Mail;

        public const ItemType Calendar = ItemType.Event;

        public const ItemType Event = ItemType.Event;

        public const ItemType Task = ItemType.Task;

        public const ItemType Contact = ItemType.Contact;

        public const ItemType Note = ItemType.Note;

        /// <summary>Every kind of item.</summary>
        public const ItemType All = ItemType.Mail | ItemType.Event | ItemType.Task | ItemType.Contact | ItemType.Note;

        /// <summary>An account's own folder, the root of its folders.</summary>
        public const ItemType Root = (ItemType)0x100;

        /// <summary>A folder that holds only other folders.</summary>
        public const ItemType NoSelection = (ItemType)0x200;
    }
}
