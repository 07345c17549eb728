using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MailClient.Storage.Mail;
using MailClient.Storage.Query;

namespace MailClient.Storage.Application.Mail
{
    /// <summary>
    /// The messages of a folder, every change saved to the store at once; or those of several
    /// folders together (an account's), which are changed in their own folders.
    /// </summary>
    public class MailItemCollection : IEnumerable<MailItem>
    {
        private readonly Folder folder;
        private readonly List<MailItem> items = new List<MailItem>();
        private readonly Func<IEnumerable<MailItem>> source;

        internal MailItemCollection(Folder folder)
        {
            this.folder = folder;
            source = () => items;
        }

        /// <summary>The messages source gives, held elsewhere.</summary>
        internal MailItemCollection(Func<IEnumerable<MailItem>> source)
        {
            this.source = source;
        }

        public int Count => source().Count();

        public int CountUnseen => source().Count(IsUnseen);

        public int CountRecent => source().Count(IsRecent);

        public int GetCount(QueryCondition query) => source().Count(query.Matches);

        public int GetCountUnseen(QueryCondition query) => source().Count(m => IsUnseen(m) && query.Matches(m));

        public int GetCountRecent(QueryCondition query) => source().Count(m => IsRecent(m) && query.Matches(m));

        public void Add(MailItem item)
        {
            if (folder == null)
                throw new InvalidOperationException("Messages are put in a folder of their own, not in a view of several.");
            Load(item);
            folder.Store?.Save(folder);
        }

        /// <summary>Takes the message out of its folder; its file leaves the store.</summary>
        public void Remove(MailItem item)
        {
            var holder = item.Folder;
            holder.MailItems.items.Remove(item);
            item.Folder = null;
            holder.Store?.Save(holder);
        }

        /// <summary>Puts the message (held in this folder) into target, saving both folders; gives it in its new place.</summary>
        public MailItem Move(MailItem item, Folder target, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            if (target.IsReadOnly)
                throw new OperationException(Resources.UI.Forms.WarningFolderReadOnly);
            var holder = item.Folder;
            holder.MailItems.items.Remove(item);
            target.MailItems.Load(item);
            holder.Store?.Save(holder);
            target.Store?.Save(target);
            return item;
        }

        /// <summary>Puts a copy of the message into target, with its flags, categories and note; gives the copy.</summary>
        public MailItem Copy(MailItem item, Folder target, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            if (target.IsReadOnly)
                throw new OperationException(Resources.UI.Forms.WarningFolderReadOnly);
            var copy = new MailItem(item.Message, item.Flags) { CategoryNames = new List<string>(item.CategoryNames), ReceivedDate = item.ReceivedDate, ReplyDate = item.ReplyDate, ForwardDate = item.ForwardDate, NotesValue = item.Notes, ClassificationValue = item.Classification };
            target.MailItems.Load(copy);
            target.Store?.Save(target);
            return copy;
        }

        /// <summary>
        /// Deletes the message: permanently, or when it is in its account's Trash already, it
        /// leaves the store; else it goes to the Trash.
        /// </summary>
        public void Delete(MailItem item, bool permanently, CancellationToken cancellationToken)
        {
            var trash = item.Folder.Account?.FolderCache.GetSpecialFolder(SpecialFolderType.Trash, !permanently);
            if (permanently || trash == null || item.Folder == trash)
            {
                cancellationToken.ThrowIfCancellationRequested();
                Remove(item);
            }
            else
                Move(item, trash, cancellationToken);
        }

        /// <summary>Clears the flag of the messages, saving their folder once.</summary>
        public void UnFlag(IEnumerable<MailItem> messages)
        {
            foreach (var item in messages.ToList())
                item.SetFlags(item.Flags & ~MailFlags.Flag);
            Save(messages);
        }

        /// <summary>The messages in the modifier's order.</summary>
        public IEnumerable<MailItem> OrderBy(OrderModifier order) => order.Apply(source());

        private static void Save(IEnumerable<MailItem> messages)
        {
            foreach (var holder in messages.Select(m => m.Folder).Where(f => f != null).Distinct().ToList())
                holder.Store?.Save(holder);
        }

        /// <summary>Puts a message read from the store in without saving.</summary>
        internal void Load(MailItem item)
        {
            item.Folder = folder;
            items.Add(item);
        }

        public IEnumerator<MailItem> GetEnumerator() => source().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal static bool IsUnseen(MailItem item) => (item.Flags & MailFlags.Read) == 0;

        internal static bool IsRecent(MailItem item) => (item.Flags & MailFlags.Recent) != 0;
    }
}
