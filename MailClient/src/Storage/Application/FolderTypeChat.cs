namespace MailClient.Storage.Application
{
    /// <summary>The folder types of chat accounts, as members of FolderType beside it.</summary>
    public static class FolderTypeChat
    {
        extension(FolderType)
        {
            /// <summary>A chat account's contacts (its roster and the members of its channels).</summary>
            public static ItemType ImContacts => ItemType.Contact;
        }
    }
}
