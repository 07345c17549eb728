using System;
using System.Collections.Generic;

namespace MailClient.Accounts
{
    /// <summary>Items of an account (chat messages that came or changed...).</summary>
    public class ItemWithAccountEventArgs<T> : EventArgs
    {
        public ItemWithAccountEventArgs(IAccount account, IEnumerable<T> items)
        {
            Account = account;
            Items = new List<T>(items);
        }

        public IAccount Account { get; }

        public List<T> Items { get; }
    }
}
