using System;

namespace MailClient.Storage.Note
{
    [Flags]
    public enum NoteFlags
    {
        None = 0,
        /// <summary>The note has been taken out of its folder.</summary>
        Deleted = 1
    }
}
