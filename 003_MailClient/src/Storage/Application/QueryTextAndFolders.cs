using System.Collections.Generic;

namespace MailClient.Storage.Application
{
    /// <summary>What a search folder shows: the items matching a text in some folders.</summary>
    public class QueryTextAndFolders
    {
        public QueryTextAndFolders(string text, IEnumerable<Folder> folders)
        {
            Text = text;
            Folders = new List<Folder>(folders);
        }

        public string Text { get; }

        public List<Folder> Folders { get; }
    }
}
