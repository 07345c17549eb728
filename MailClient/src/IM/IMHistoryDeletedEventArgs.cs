using System;

namespace MailClient.IM
{
    /// <summary>A conversation's history (or all of it) was deleted.</summary>
    public class IMHistoryDeletedEventArgs : EventArgs
    {
        public IMHistoryDeletedEventArgs(string uin, bool all)
        {
            Uin = uin;
            All = all;
        }

        /// <summary>The conversation's address; null when All.</summary>
        public string Uin { get; }

        public bool All { get; }
    }
}
