/*
 * Adds a batch of imported objects to a store folder. Contacts and notes are picked out by type,
 * and each group is added in one call after checking that the folder's type flags allow that kind;
 * objects of any other type are ignored.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Contact;
using MailClient.Storage.Application.Note;

namespace MailClient.Import
{
    /// <summary>Puts imported items into a folder of the store.</summary>
    public class ImportTargetFolder
    {
        public ImportTargetFolder(Folder folder)
        {
            Folder = folder;
        }

        public Folder Folder { get; }

        /// <exception cref="OperationException">The folder doesn't hold items of that kind.</exception>
        public void Add(IReadOnlyCollection<object> items, CancellationToken cancellationToken)
        {
            var contacts = items.OfType<ContactItem>().ToList();
            if (contacts.Count > 0)
            {
                // Checked only when contacts are present, so a notes-only batch fits a folder
                // without the contact flag. Contacts are added before notes are checked, so a
                // mixed batch in a contacts-only folder throws after its contacts are already in.
                if ((Folder.Type & ItemType.Contact) == 0)
                    throw new OperationException($"The folder {Folder.Name} doesn't hold contacts.");
                Folder.ContactItems.AddRange(contacts, cancellationToken);
            }
            var notes = items.OfType<NoteItem>().ToList();
            if (notes.Count > 0)
            {
                if ((Folder.Type & ItemType.Note) == 0)
                    throw new OperationException($"The folder {Folder.Name} doesn't hold notes.");
                Folder.NoteItems.AddRange(notes, cancellationToken);
            }
        }
    }
}
