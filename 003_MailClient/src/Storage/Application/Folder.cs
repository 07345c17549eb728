using MailClient.Accounts;
using MailClient.Storage.Application.Contact;
using MailClient.Storage.Application.Note;

namespace MailClient.Storage.Application
{
    /// <summary>
    /// A folder of the local store: its name, the account it belongs to, the kinds of item it holds
    /// and those items. A search folder (QueryTextAndFolders) or a category folder
    /// (AssociatedCategoryName) shows items of other folders.
    /// </summary>
    public class Folder
    {
        public Folder(IAccount account, string name, ItemType type)
            : this(System.Guid.NewGuid().ToString("N"), account, name, type)
        {
        }

        internal Folder(string id, IAccount account, string name, ItemType type)
        {
            Id = id;
            Account = account;
            Name = name;
            Type = type;
            ContactItems = new ContactItemCollection(this);
            NoteItems = new NoteItemCollection(this);
        }

        /// <summary>Names the folder in the store.</summary>
        public string Id { get; }

        public IAccount Account { get; }

        public string Name { get; set; }

        public ItemType Type { get; }

        /// <summary>The store the folder is kept in; null for a folder not in one.</summary>
        public DataStore Store { get; internal set; }

        /// <summary>The category whose items the folder shows; null for other folders.</summary>
        public string AssociatedCategoryName { get; set; }

        /// <summary>What a search folder shows; null for other folders.</summary>
        public QueryTextAndFolders QueryTextAndFolders { get; set; }

        /// <summary>A folder holding its own items, or a category's: not a search folder.</summary>
        public bool IsPhysicalOrCategory => QueryTextAndFolders == null || AssociatedCategoryName != null;

        public ContactItemCollection ContactItems { get; }

        public NoteItemCollection NoteItems { get; }

        public override string ToString() => Name;
    }
}
