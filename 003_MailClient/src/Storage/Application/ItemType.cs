using System;

namespace MailClient.Storage.Application
{
    /// <summary>The kinds of item the store holds; a folder holds one kind or several.</summary>
    [Flags]
    public enum ItemType
    {
        None = 0,
        MailMessage = 1,
        Contact = 2,
        Event = 4,
        Task = 8,
        Note = 16
    }
}
