/*
 * Keeps the folders and their items on disk under the data folder and rebuilds them at start-up.
 * The constructor points every account's FolderCache at this store, including accounts added
 * later, then Load reads folders.json and each folder's files. When there is no folders.json, Load
 * creates the local account's default folders instead. Add, Remove and Move change the Folders
 * list, rewrite folders.json through SaveFolders and raise NewFolder or RemoveFolder; Save
 * rewrites one folder's item files and raises MailChanged. Parent links and search sources are
 * stored as ids and resolved only once every folder is loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using MailClient.Accounts;
using MailClient.Collections;
using MailClient.Mail.Classification;
using MailClient.Storage.Application.Contact;
using MailClient.Storage.Application.Event;
using MailClient.Storage.Application.Note;
using MailClient.Storage.Application.Mail;
using MailClient.Storage.Mail;
using MailClient.VObject;

namespace MailClient.Storage.Application
{
    /// <summary>
    /// The local store in the data folder: the folders, in store/folders.json, and each folder's
    /// items in store/&lt;folder id&gt;/ (contacts.vcf, notes.vnt, calendar.ics; mail/&lt;id&gt;.eml with the flags
    /// in mail.json). A new store gets the local account's folders. Each account's FolderCache
    /// reads its folders here.
    /// </summary>
    public class DataStore
    {
        /// <summary>
        /// One entry in a folder's mail.json: the flags and metadata of a message. The message text
        /// is not here; it is kept in mail/&lt;Id&gt;.eml.
        /// </summary>
        private sealed class MailRecord
        {
            public string Id { get; set; }
            public MailFlags Flags { get; set; }
            public List<string> CategoryNames { get; set; }
            public string Notes { get; set; }
            public DateTime ReceivedDate { get; set; }
            public DateTime ReplyDate { get; set; }
            public DateTime ForwardDate { get; set; }
            public DateTime? NotifyWhenReplied { get; set; }
            public MailClassification Classification { get; set; }
        }

        /// <summary>
        /// The "store" directory under Location, which is the root of every file this class reads
        /// or writes.
        /// </summary>
        private readonly string folder;
        private readonly AccountManager accountManager;

        public DataStore(string location, AccountManager accountManager)
        {
            Location = location;
            folder = Path.Combine(location, "store");
            this.accountManager = accountManager;
            // Accounts that already exist are linked here, and the handler below links accounts
            // added later. NewItems is null for changes that add nothing, which is why it falls
            // back to an empty sequence.
            foreach (var account in accountManager.Accounts)
                account.FolderCache.Store = this;
            accountManager.Accounts.CollectionChanged += (sender, e) =>
            {
                foreach (var account in e.NewItems ?? Enumerable.Empty<IAccount>())
                    account.FolderCache.Store = this;
            };
            Load();
        }

        /// <summary>The data folder the store is kept in.</summary>
        public string Location { get; }

        public BindableList<Folder> Folders { get; } = new BindableList<Folder>();

        /// <summary>Raised when a folder has come into the store, or to a new place in it (Move).</summary>
        public event EventHandler<FolderEventArgs> NewFolder;

        /// <summary>Raised when a folder has left the store, or its place in it (Move).</summary>
        public event EventHandler<FolderEventArgs> RemoveFolder;

        /// <summary>Raised when a folder's messages or their flags have been saved.</summary>
        public event EventHandler MailChanged;

        private string FoldersFile => Path.Combine(folder, "folders.json");

        private void Load()
        {
            // On first run there is no folders.json, so eight default folders are created through
            // Add. Each Add writes folders.json and the folder's files, so the next start takes
            // the loading branch below.
            if (!File.Exists(FoldersFile))
            {
                var local = accountManager.DefaultLocalAccount;
                foreach (var (name, type, special) in new[] { ("Inbox", ItemType.Mail, SpecialFolderType.Inbox), ("Sent", ItemType.Mail, SpecialFolderType.Sent), ("Drafts", ItemType.Mail, SpecialFolderType.Drafts), ("Trash", ItemType.Mail, SpecialFolderType.Trash), ("Contacts", ItemType.Contact, SpecialFolderType.Contacts), ("Notes", ItemType.Note, SpecialFolderType.Notes), ("Calendar", ItemType.Event, SpecialFolderType.Calendar), ("Tasks", ItemType.Task, SpecialFolderType.Tasks) })
                    Add(new Folder(local, name, type) { SpecialType = special });
                return;
            }
            var records = JsonSerializer.Deserialize<List<FolderRecord>>(File.ReadAllText(FoldersFile));
            foreach (var record in records)
            {
                // Store is set directly instead of calling Add, so loading writes nothing back to
                // disk and raises no NewFolder.
                var item = new Folder(record, accountManager.GetAccountById(record.AccountId), null) { Store = this };
                string contacts = ContactsFile(item);
                if (File.Exists(contacts))
                    foreach (var card in VCard.ParseCards(File.ReadAllText(contacts)))
                        item.ContactItems.Add(new ContactItem(card));
                string notes = NotesFile(item);
                if (File.Exists(notes))
                    foreach (var note in VNote.ParseNotes(File.ReadAllText(notes)))
                        item.NoteItems.Add(new NoteItem(note));
                // Each VCALENDAR in the file contributes its child components, and each child
                // becomes one event item.
                if (File.Exists(CalendarFile(item)))
                    foreach (var calendar in VComponent.Parse(File.ReadAllText(CalendarFile(item))))
                        foreach (var component in calendar.Components)
                            item.EventItems.Add(EventItem.Create(component));
                if (File.Exists(MailFile(item)))
                    foreach (var mail in JsonSerializer.Deserialize<List<MailRecord>>(File.ReadAllText(MailFile(item))))
                        item.MailItems.Load(new MailItem(mail.Id, File.ReadAllText(MessageFile(item, mail.Id)), mail.Flags)
                        {
                            // A record without categories gets an empty list instead of null.
                            CategoryNames = mail.CategoryNames ?? new List<string>(),
                            NotesValue = mail.Notes,
                            ReceivedDate = mail.ReceivedDate,
                            ReplyDate = mail.ReplyDate,
                            ForwardDate = mail.ForwardDate,
                            NotifyWhenRepliedValue = mail.NotifyWhenReplied,
                            ClassificationValue = mail.Classification
                        });
                Folders.Add(item);
            }
            // This second pass exists because a parent or a search source can appear later in
            // folders.json than the folder that refers to it. ToDictionary throws if two folders
            // share an id. A parent id that is not found leaves the folder without a parent, and
            // unknown query folder ids are filtered out.
            var byId = Folders.ToDictionary(f => f.Id);
            foreach (var item in Folders)
            {
                if (item.dataObject.ParentId != null && byId.TryGetValue(item.dataObject.ParentId, out var parent))
                    item.SetParent(parent);
                if (item.dataObject.QueryText != null)
                    item.QueryTextAndFolders = new QueryTextAndFolders(item.dataObject.QueryText, item.dataObject.QueryFolderIds?.Where(byId.ContainsKey).Select(id => byId[id]))
                    {
                        IncludeArchive = item.dataObject.QueryIncludeArchive,
                        IncludeInternal = item.dataObject.QueryIncludeInternal,
                        IncludeTrashAndSpam = item.dataObject.QueryIncludeTrashAndSpam
                    };
            }
        }

        /// <summary>Keeps a new folder in the store, with its items.</summary>
        public void Add(Folder item)
        {
            // Store has to be set before Save, because Save writes nothing for a folder whose
            // Store is not this store.
            item.Store = this;
            Folders.Add(item);
            // folders.json is written first, then the folder's item files, and NewFolder is raised
            // only after both are on disk.
            SaveFolders();
            Save(item);
            NewFolder?.Invoke(this, new FolderEventArgs(item));
        }

        /// <summary>Adds a search folder, named name, showing every account's mail that holds the address.</summary>
        public Folder AddSearchFolder(string name, string address)
        {
            var search = new Folder(null, name, ItemType.Mail) { QueryTextAndFolders = new QueryTextAndFolders("\"" + address + "\"", null) };
            Add(search);
            return search;
        }

        /// <summary>Takes the folder, its folders and their items out of the store.</summary>
        public void Remove(Folder item)
        {
            // Subfolders are removed first, recursively, so each child's directory is deleted and
            // its RemoveFolder raised before its parent's.
            foreach (var sub in item.SubFolders)
                Remove(sub);
            Folders.Remove(item);
            SaveFolders();
            // The folder's whole directory goes, with all its item files. Store is then cleared,
            // so a later Save of this folder does nothing.
            if (Directory.Exists(Path.Combine(folder, item.Id)))
                Directory.Delete(Path.Combine(folder, item.Id), true);
            item.Store = null;
            RemoveFolder?.Invoke(this, new FolderEventArgs(item));
        }

        /// <summary>
        /// Puts a folder in another one (at the top of its account for null): it leaves its place
        /// (RemoveFolder) and comes to the new one (NewFolder) with its folders.
        /// </summary>
        public void Move(Folder item, Folder parent)
        {
            // The subtree is captured before the move. Removal events then go out children first,
            // and arrival events parents first. For A with child B, the order is RemoveFolder B,
            // RemoveFolder A, then NewFolder A, NewFolder B.
            var moved = Subtree(item).ToList();
            foreach (var f in Enumerable.Reverse(moved))
                RemoveFolder?.Invoke(this, new FolderEventArgs(f));
            item.SetParent(parent);
            SaveFolders();
            foreach (var f in moved)
                NewFolder?.Invoke(this, new FolderEventArgs(f));
        }

        /// <summary>
        /// Pre-order walk: the folder itself, then each subfolder's subtree in turn.
        /// </summary>
        private static IEnumerable<Folder> Subtree(Folder item) => new[] { item }.Concat(item.SubFolders.SelectMany(Subtree));

        /// <summary>Writes the folder's items.</summary>
        public void Save(Folder item)
        {
            // A folder that is not in this store, such as one cleared by Remove, is never written.
            if (item.Store != this)
                return;
            // Creating the mail directory also creates the folder's own directory.
            Directory.CreateDirectory(Path.Combine(folder, item.Id, "mail"));
            // Every item file is rewritten in full on each Save; an empty folder still gets empty
            // contacts and notes files.
            File.WriteAllText(ContactsFile(item), string.Concat(item.ContactItems.Select(c => c.Card.Compose())), Encoding.UTF8);
            // Each note as it was made: a vNote, or an iCalendar journal entry.
            File.WriteAllText(NotesFile(item), string.Concat(item.NoteItems.Select(n => n.OriginalvNote.Compose())), Encoding.UTF8);
            var calendar = new VComponent("VCALENDAR");
            calendar.SetValue("VERSION", "2.0");
            calendar.Components.AddRange(item.EventItems.Select(e => e.Component));
            File.WriteAllText(CalendarFile(item), calendar.Compose(), Encoding.UTF8);
            // An .eml is written only when no file exists for that Id, so a changed Message under
            // an existing Id is not written out again.
            foreach (var mail in item.MailItems)
                if (!File.Exists(MessageFile(item, mail.Id)))
                    File.WriteAllText(MessageFile(item, mail.Id), mail.Message);
            // The messages taken out of the folder leave their files.
            var kept = new HashSet<string>(item.MailItems.Select(m => MessageFile(item, m.Id)));
            foreach (var file in Directory.GetFiles(Path.Combine(folder, item.Id, "mail"), "*.eml"))
                if (!kept.Contains(file))
                    File.Delete(file);
            // mail.json is written last, after every .eml it names is on disk.
            File.WriteAllText(MailFile(item), JsonSerializer.Serialize(item.MailItems.Select(m => new MailRecord { Id = m.Id, Flags = m.Flags, CategoryNames = m.CategoryNames, Notes = m.Notes, ReceivedDate = m.ReceivedDate, ReplyDate = m.ReplyDate, ForwardDate = m.ForwardDate, NotifyWhenReplied = m.NotifyWhenReplied, Classification = m.Classification })));
            MailChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Copies each folder's live parent and search settings into its record, then rewrites the
        /// whole of folders.json in one go.
        /// </summary>
        internal void SaveFolders()
        {
            Directory.CreateDirectory(folder);
            foreach (var item in Folders)
            {
                var record = item.dataObject;
                // The parent is stored only as an id; Load's second pass turns it back into a
                // link.
                record.ParentId = item.ParentFolder?.Id;
                record.QueryText = item.QueryTextAndFolders?.Text;
                record.QueryFolderIds = item.QueryTextAndFolders?.Folders?.Select(f => f.Id).ToList();
                // A folder with no query stores false for all three options.
                record.QueryIncludeArchive = item.QueryTextAndFolders?.IncludeArchive ?? false;
                record.QueryIncludeInternal = item.QueryTextAndFolders?.IncludeInternal ?? false;
                record.QueryIncludeTrashAndSpam = item.QueryTextAndFolders?.IncludeTrashAndSpam ?? false;
            }
            File.WriteAllText(FoldersFile, JsonSerializer.Serialize(Folders.Select(f => f.dataObject), new JsonSerializerOptions { WriteIndented = true }));
        }

        private string ContactsFile(Folder item) => Path.Combine(folder, item.Id, "contacts.vcf");

        private string NotesFile(Folder item) => Path.Combine(folder, item.Id, "notes.vnt");
        private string CalendarFile(Folder item) => Path.Combine(folder, item.Id, "calendar.ics");

        private string MailFile(Folder item) => Path.Combine(folder, item.Id, "mail.json");

        /// <summary>
        /// The message id is used as the file name exactly as it is.
        /// </summary>
        private string MessageFile(Folder item, string id) => Path.Combine(folder, item.Id, "mail", id + ".eml");
    }
}
