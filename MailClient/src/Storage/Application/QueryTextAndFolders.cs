using System.Collections.Generic;

namespace MailClient.Storage.Application
{
    /// <summary>What a search folder shows: the items matching a text in some folders.</summary>
    public class QueryTextAndFolders
    {
        /// <param name="folders">The folders to look in; null for those of every account.</param>
        public QueryTextAndFolders(string text, IEnumerable<Folder> folders)
        {
            Text = text;
            Folders = folders == null ? null : new List<Folder>(folders);
        }

        public string Text { get; }

        /// <summary>The folders looked in; null for those of every account holding the kind of item.</summary>
        public List<Folder> Folders { get; }

        /// <summary>Whether the archive account is looked in too.</summary>
        public bool IncludeArchive { get; set; }

        /// <summary>Whether the folders the program keeps for itself are looked in too.</summary>
        public bool IncludeInternal { get; set; }

        /// <summary>Whether the accounts' Trash and Junk folders are looked in too.</summary>
        public bool IncludeTrashAndSpam { get; set; }
    }
}
