using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MailClient.Accounts;
using MailClient.Storage.Application.Contact;
using MailClient.Storage.Application.Event;
using MailClient.Storage.Application.Note;
using MailClient.Storage.Application.Mail;
using MailClient.Storage.Application.Conversation;
using MailClient.Storage.Query;
using MailClient.Storage.Views;

namespace MailClient.Storage.Application
{
    /// <summary>
    /// A folder of the local store: its name, the account it belongs to, its parent folder, the
    /// kinds of item it holds and those items. A search folder (QueryTextAndFolders) or a category
    /// folder (AssociatedCategoryName) shows items of other folders; an account's root folder
    /// (FolderCache.AccountFolder) and its all-items folder are not kept in the store.
    /// </summary>
    public partial class Folder : IViewProvider
    {
        [Flags]
        public enum FolderFlags
        {
            None = 0,
            /// <summary>A placeholder the account's server names, holding nothing.</summary>
            Dummy = 1,
            /// <summary>The folder is being brought up to date with its server.</summary>
            BeingSynchronized = 2,
            /// <summary>Nothing may be put in it.</summary>
            ReadOnly = 4,
            /// <summary>The program keeps it for itself.</summary>
            Internal = 8
        }

        /// <summary>What the store keeps of the folder.</summary>
        internal readonly FolderRecord dataObject;

        private Folder parentFolder;

        public Folder(IAccount account, string name, ItemType type)
            : this(new FolderRecord { Id = Guid.NewGuid().ToString("N"), AccountId = account?.Configuration.ConfigurationUID, Name = name, Type = type }, account, null)
        {
        }

        /// <param name="messages">For a folder showing the messages of others: those messages.</param>
        internal Folder(FolderRecord dataObject, IAccount account, Func<IEnumerable<MailItem>> messages)
        {
            this.dataObject = dataObject;
            Account = account;
            ContactItems = new ContactItemCollection(this);
            NoteItems = new NoteItemCollection(this);
            EventItems = new EventItemCollection(this);
            MailItems = messages == null ? new MailItemCollection(this) : new MailItemCollection(messages);
            ConversationItems = new ConversationItemCollection(() => MailItems);
        }

        /// <summary>Names the folder in the store.</summary>
        public string Id => dataObject.Id;

        /// <summary>The id queries name the folder by (FolderIdQuery).</summary>
        public string Oid => Id;

        public IAccount Account { get; }

        public string Name
        {
            get => dataObject.Name;
            set
            {
                dataObject.Name = value;
                Store?.SaveFolders();
            }
        }

        /// <summary>The name shown: the account's for its root folder.</summary>
        public string DisplayName => (Type & FolderType.Root) != 0 ? Account.Configuration.AccountName : Name;

        public ItemType Type => dataObject.Type;

        public SpecialFolderType SpecialType
        {
            get => dataObject.SpecialType;
            set
            {
                dataObject.SpecialType = value;
                Store?.SaveFolders();
            }
        }

        public bool IsReadOnly
        {
            get => (dataObject.Flags & FolderFlags.ReadOnly) != 0;
            set
            {
                dataObject.Flags = value ? dataObject.Flags | FolderFlags.ReadOnly : dataObject.Flags & ~FolderFlags.ReadOnly;
                Store?.SaveFolders();
            }
        }

        /// <summary>The folder it is in; null for a folder at the top of its account.</summary>
        public Folder ParentFolder
        {
            get => parentFolder;
            set
            {
                if (Store != null)
                    Store.Move(this, value);
                else
                    parentFolder = value;
            }
        }

        /// <summary>The folders in it.</summary>
        public IEnumerable<Folder> SubFolders => Store?.Folders.Where(f => f.parentFolder == this).ToList() ?? Enumerable.Empty<Folder>();

        /// <summary>Separates the names of a path.</summary>
        public char Delimiter => '/';

        /// <summary>The names of its parents and its own, within its account; empty for an account's root folder.</summary>
        public string Path => (Type & FolderType.Root) != 0 ? string.Empty : parentFolder == null ? Name : parentFolder.Path + Delimiter + Name;

        /// <summary>The path after the account's name, as the user reads where a folder is.</summary>
        public string DisplayPath => Account == null ? Path : Account.Configuration.AccountName + Delimiter + Path;

        /// <summary>The store the folder is kept in; null for a folder not in one.</summary>
        public DataStore Store { get; internal set; }

        /// <summary>A folder kept in the store that holds its own items: not a search folder.</summary>
        public bool HasPhysicalDataObject => Store != null && QueryTextAndFolders == null;

        /// <summary>The category whose items the folder shows; null for other folders.</summary>
        public string AssociatedCategoryName
        {
            get => dataObject.AssociatedCategoryName;
            set => dataObject.AssociatedCategoryName = value;
        }

        /// <summary>What a search folder shows; null for other folders.</summary>
        public QueryTextAndFolders QueryTextAndFolders { get; set; }

        /// <summary>A condition that takes the place of a search folder's own; null for none.</summary>
        public QueryCondition RestrictionQuery { get; set; }

        /// <summary>A folder holding its own items, or a category's: not a search folder.</summary>
        public bool IsPhysicalOrCategory => HasPhysicalDataObject || AssociatedCategoryName != null;

        public ContactItemCollection ContactItems { get; }

        public NoteItemCollection NoteItems { get; }

        /// <summary>Its events and tasks.</summary>
        public EventItemCollection EventItems { get; }

        public MailItemCollection MailItems { get; }

        public ConversationItemCollection ConversationItems { get; }

        /// <summary>
        /// The folder items of the type go to when given to this one: this folder when it holds
        /// them; an account's root folder stands for itself (and takes none); else null.
        /// </summary>
        public Folder GetSubstituteFolder(ItemType type)
        {
            return (Type & type) != 0 || (Type & FolderType.Root) != 0 ? this : null;
        }

        /// <summary>A copy of the folder, its items and its folders, in target (at the top of target's account for its root folder).</summary>
        public Folder Copy(Folder target, CancellationToken cancellationToken)
        {
            var copy = new Folder(target.Account, Name, Type) { parentFolder = (target.Type & FolderType.Root) != 0 ? null : target };
            copy.dataObject.Flags = dataObject.Flags & ~FolderFlags.ReadOnly;
            (target.Store ?? Store).Add(copy);
            copy.ContactItems.AddRange(ContactItems.Select(c => new ContactItem(c)).ToList(), cancellationToken);
            NoteItems.CopyRange(NoteItems.ToList(), copy, cancellationToken);
            copy.EventItems.AddRange(EventItems.Select(e => EventItem.Create(VObject.VComponent.Parse(e.Component.Compose())[0])).ToList(), cancellationToken);
            foreach (var item in MailItems.ToList())
            {
                cancellationToken.ThrowIfCancellationRequested();
                copy.MailItems.Add(new MailItem(item.Message) { Flags = item.Flags });
            }
            foreach (var folder in SubFolders)
                folder.Copy(copy, cancellationToken);
            return copy;
        }

        /// <summary>
        /// Puts the folder in target (at the top of target's account for its root folder); to
        /// another account, as a copy, the folder itself taken out of the store. Gives the folder
        /// in its new place.
        /// </summary>
        public Folder Move(Folder target, CancellationToken cancellationToken)
        {
            if (target.Account != Account)
            {
                var copy = Copy(target, cancellationToken);
                Store.Remove(this);
                return copy;
            }
            Store.Move(this, (target.Type & FolderType.Root) != 0 ? null : target);
            return this;
        }

        /// <summary>
        /// A folder showing this one's messages (with its folders' for includeSubFolders) that
        /// match the query; kept nowhere.
        /// </summary>
        public Folder CreateFilteredFolder(QueryCondition query, bool includeSubFolders = true)
        {
            var filtered = new Folder(new FolderRecord { Id = "filter:" + Id, Type = Type }, Account, () => (includeSubFolders ? Subtree(this).SelectMany(f => f.MailItems) : MailItems).Where(query.Matches).ToList());
            filtered.SetChatFilter(this, query);
            return filtered;
        }

        public ICollectionView<ConversationItem> CreateConversationView(IUIDispatcher dispatcher, CancellationToken cancellationToken, ViewModifiers viewModifiers, params SortField[] sortFields)
        {
            return new CollectionView<ConversationItem>(() => Shown(viewModifiers).GroupBy(m => m.ConversationId).Select(g => new ConversationItem(this, g.Key, g)).ToList(), sortFields, dispatcher, Store ?? Account?.FolderCache.Store ?? Program.DataStore);
        }

        public ICollectionView<MailItem> CreateMailView(IUIDispatcher dispatcher, CancellationToken cancellationToken, ViewModifiers viewModifiers, params SortField[] sortFields)
        {
            return new CollectionView<MailItem>(() => Shown(viewModifiers).ToList(), sortFields, dispatcher, Store ?? Account?.FolderCache.Store ?? Program.DataStore);
        }

        /// <summary>Its messages a view shows: those marked deleted only with ShowDeleted.</summary>
        private IEnumerable<MailItem> Shown(ViewModifiers viewModifiers) => (viewModifiers & ViewModifiers.ShowDeleted) != 0 ? MailItems : MailItems.Where(m => (m.Flags & MailFlags.Deleted) == 0);

        private static IEnumerable<Folder> Subtree(Folder folder) => new[] { folder }.Concat(folder.SubFolders.SelectMany(Subtree));

        /// <summary>Sets the parent of a folder in the store (DataStore.Move).</summary>
        internal void SetParent(Folder parent) => parentFolder = parent;

        public override string ToString() => Name;
    }
}
