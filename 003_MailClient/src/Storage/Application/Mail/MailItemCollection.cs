using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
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

        /// <summary>Puts a message read from the store in without saving.</summary>
        internal void Load(MailItem item)
        {
            item.Folder = folder;
            items.Add(item);
        }

        public IEnumerator<MailItem> GetEnumerator() => source().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal static bool IsUnseen(MailItem item) => (item.Flags & MailFlags.Seen) == 0;

        internal static bool IsRecent(MailItem item) => (item.Flags & MailFlags.Recent) != 0;
    }
}
