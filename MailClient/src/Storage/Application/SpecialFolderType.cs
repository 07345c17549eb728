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
        /// <summary>The Junk folder, as the spam handling names it.</summary>
        SpamFolder = Junk,
        Outbox,
        Flagged,
        /// <summary>The account's own contacts.</summary>
        Contacts,
        /// <summary>The account's own notes.</summary>
        Notes,
        /// <summary>The inboxes of every account together.</summary>
        VirtualAccountAllInboxFolder,
        /// <summary>Where mail is put away (Archive).</summary>
        Archive,
        /// <summary>The contacts whose mail shows its blocked (remote) content, kept for the program (in no account).</summary>
        UnsafeContentWhitelist,
        /// <summary>No folder to tell of (an item in none).</summary>
        Unspecified,
        /// <summary>The account's own events.</summary>
        Calendar,
        /// <summary>The account's own tasks.</summary>
        Tasks
    }
}
