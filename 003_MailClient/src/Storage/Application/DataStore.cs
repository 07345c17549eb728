using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using MailClient.Accounts;
using MailClient.Collections;
using MailClient.Storage.Application.Contact;
using MailClient.Storage.Application.Note;
using MailClient.VObject;

namespace MailClient.Storage.Application
{
    /// <summary>
    /// The local store in the data folder: the folders, in store/folders.json, and each folder's
    /// items in store/&lt;folder id&gt;/ (contacts.vcf, notes.vnt). A new store gets the local account's folders.
    /// </summary>
    public class DataStore
    {
        private sealed class FolderRecord
        {
            public string Id { get; set; }
            public string AccountId { get; set; }
            public string Name { get; set; }
            public ItemType Type { get; set; }
            public string AssociatedCategoryName { get; set; }
        }

        private readonly string folder;
        private readonly AccountManager accountManager;

        public DataStore(string location, AccountManager accountManager)
        {
            Location = location;
            folder = Path.Combine(location, "store");
            this.accountManager = accountManager;
            Load();
        }

        /// <summary>The data folder the store is kept in.</summary>
        public string Location { get; }

        public BindableList<Folder> Folders { get; } = new BindableList<Folder>();

        private string FoldersFile => Path.Combine(folder, "folders.json");

        private void Load()
        {
            if (!File.Exists(FoldersFile))
            {
                var local = accountManager.DefaultLocalAccount;
                foreach (var (name, type) in new[] { ("Inbox", ItemType.MailMessage), ("Sent", ItemType.MailMessage), ("Drafts", ItemType.MailMessage), ("Trash", ItemType.MailMessage), ("Contacts", ItemType.Contact), ("Notes", ItemType.Note) })
                    Add(new Folder(local, name, type));
                return;
            }
            foreach (var record in JsonSerializer.Deserialize<List<FolderRecord>>(File.ReadAllText(FoldersFile)))
            {
                var item = new Folder(record.Id, accountManager.GetAccountById(record.AccountId), record.Name, record.Type) { AssociatedCategoryName = record.AssociatedCategoryName, Store = this };
                string contacts = ContactsFile(item);
                if (File.Exists(contacts))
                    foreach (var card in VCard.ParseCards(File.ReadAllText(contacts)))
                        item.ContactItems.Add(new ContactItem(card));
                string notes = NotesFile(item);
                if (File.Exists(notes))
                    foreach (var note in VNote.ParseNotes(File.ReadAllText(notes)))
                        item.NoteItems.Add(new NoteItem(note));
                Folders.Add(item);
            }
        }

        /// <summary>Keeps a new folder in the store.</summary>
        public void Add(Folder item)
        {
            item.Store = this;
            Folders.Add(item);
            SaveFolders();
        }

        /// <summary>Writes the folder's items.</summary>
        public void Save(Folder item)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ContactsFile(item)));
            File.WriteAllText(ContactsFile(item), string.Concat(item.ContactItems.Select(c => c.Card.Compose())), Encoding.UTF8);
            // Each note as it was made: a vNote, or an iCalendar journal entry.
            File.WriteAllText(NotesFile(item), string.Concat(item.NoteItems.Select(n => n.OriginalvNote.Compose())), Encoding.UTF8);
        }

        private void SaveFolders()
        {
            Directory.CreateDirectory(folder);
            var records = Folders.Select(f => new FolderRecord { Id = f.Id, AccountId = f.Account?.Configuration.ConfigurationUID, Name = f.Name, Type = f.Type, AssociatedCategoryName = f.AssociatedCategoryName });
            File.WriteAllText(FoldersFile, JsonSerializer.Serialize(records, new JsonSerializerOptions { WriteIndented = true }));
        }

        private string ContactsFile(Folder item) => Path.Combine(folder, item.Id, "contacts.vcf");

        private string NotesFile(Folder item) => Path.Combine(folder, item.Id, "notes.vnt");
    }
}
