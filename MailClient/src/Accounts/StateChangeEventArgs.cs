using System;

namespace MailClient.Accounts
{
    /// <summary>
    /// An account about to change its online state; a handler refuses it by setting AllowChange
    /// to false.
    /// </summary>
    public class StateChangeEventArgs : EventArgs
    {
        public StateChangeEventArgs(IAccount account, bool toOnline)
        {
            Account = account;
            ToOnline = toOnline;
        }

        public IAccount Account { get; }

        public bool ToOnline { get; }

        public bool AllowChange { get; set; } = true;
    }
}
