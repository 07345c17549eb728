namespace MailClient.Storage.Application
{
    /// <summary>What a folder is for in its account; None for the user's own folders.</summary>
    public enum SpecialFolderType
    {
        None,
        Inbox,
        Sent,
        Drafts,
        Trash,
        Junk,
        Outbox,
        Flagged,
        /// <summary>The account's own contacts.</summary>
        Contacts,
        /// <summary>The account's own notes.</summary>
        Notes,
        /// <summary>The inboxes of every account together.</summary>
        VirtualAccountAllInboxFolder
    }
}
