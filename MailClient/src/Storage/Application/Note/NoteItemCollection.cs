using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MailClient.Collections;
using MailClient.Storage.Note;
using MailClient.VObject;

namespace MailClient.Storage.Application.Note
{
    /// <summary>
    /// The notes of a folder. A note taken out of it is marked deleted. Every change made through
    /// the ranges is saved to the store at once.
    /// </summary>
    public class NoteItemCollection : BindableList<NoteItem>
    {
        private readonly Folder folder;

        public NoteItemCollection(Folder folder)
        {
            this.folder = folder;
        }

        protected override void InsertItem(int index, NoteItem item)
        {
            item.Folder = folder;
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Flags |= NoteFlags.Deleted;
            base.RemoveItem(index);
        }

        public void AddRange(IEnumerable<NoteItem> items, CancellationToken cancellationToken)
        {
            foreach (var item in items)
            {
                cancellationToken.ThrowIfCancellationRequested();
                Add(item);
            }
            folder.Store?.Save(folder);
        }

        /// <summary>Copies of the items into the target folder.</summary>
        public void CopyRange(IEnumerable<NoteItem> items, Folder target, CancellationToken cancellationToken)
        {
            target.NoteItems.AddRange(items.Select(i => new NoteItem(VNote.ParseNotes(i.OriginalvNote.Compose())[0])).ToList(), cancellationToken);
        }

        /// <summary>The items taken out of this folder (marked deleted) and copies of them put into the target one.</summary>
        public void MoveRange(IEnumerable<NoteItem> items, Folder target, CancellationToken cancellationToken)
        {
            var moved = items.Where(Contains).ToList();
            CopyRange(moved, target, cancellationToken);
            foreach (var item in moved)
                Remove(item);
            folder.Store?.Save(folder);
        }
    }
}
