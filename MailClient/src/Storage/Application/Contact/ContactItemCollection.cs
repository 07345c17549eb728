using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MailClient.Collections;

namespace MailClient.Storage.Application.Contact
{
    /// <summary>
    /// The contacts of a folder. Every change is saved to the store at once.
    /// </summary>
    public class ContactItemCollection : BindableList<ContactItem>
    {
        private readonly Folder folder;

        public ContactItemCollection(Folder folder)
        {
            this.folder = folder;
        }

        /// <summary>While AddRange adds, which saves once at its end.</summary>
        private bool adding;

        /// <summary>A contact added to a folder of the store is saved at once (not while the store reads it).</summary>
        protected override void InsertItem(int index, ContactItem item)
        {
            item.Folder = folder;
            base.InsertItem(index, item);
            if (!adding && folder.Store != null && folder.Store.Folders.Contains(folder))
                folder.Store.Save(folder);
        }

        public void AddRange(IEnumerable<ContactItem> items, CancellationToken cancellationToken)
        {
            adding = true;
            try
            {
                foreach (var item in items)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    Add(item);
                }
            }
            finally
            {
                adding = false;
            }
            folder.Store?.Save(folder);
        }

        /// <summary>Copies of the items into the target folder.</summary>
        public void CopyRange(IEnumerable<ContactItem> items, Folder target, CancellationToken cancellationToken, IEnumerable<string> categoryNames)
        {
            target.ContactItems.AddRange(items.Select(i => WithoutCategories(new ContactItem(i), categoryNames)).ToList(), cancellationToken);
        }

        /// <summary>
        /// The items taken from this folder into the target one; the categories named (those of the
        /// category folder they were moved out of) are taken off them.
        /// </summary>
        public void MoveRange(IEnumerable<ContactItem> items, Folder target, CancellationToken cancellationToken, IEnumerable<string> categoryNames)
        {
            var moved = items.Where(Contains).ToList();
            foreach (var item in moved)
                Remove(item);
            target.ContactItems.AddRange(moved.Select(i => WithoutCategories(i, categoryNames)).ToList(), cancellationToken);
            folder.Store?.Save(folder);
        }

        private static ContactItem WithoutCategories(ContactItem item, IEnumerable<string> categoryNames)
        {
            var removed = new HashSet<string>(categoryNames ?? Enumerable.Empty<string>(), System.StringComparer.OrdinalIgnoreCase);
            string categories = item.Card.GetValue("CATEGORIES");
            if (removed.Count > 0 && categories != null)
            {
                var kept = categories.Split(',').Where(c => !removed.Contains(c.Trim())).ToList();
                item.Card.SetValue("CATEGORIES", kept.Count > 0 ? string.Join(",", kept) : null);
            }
            return item;
        }
    }
}
