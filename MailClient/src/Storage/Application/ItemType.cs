using System;

namespace MailClient.Storage.Application
{
    /// <summary>
    /// The kinds of item the store holds; a folder holds one kind or several. Mail and Calendar are
    /// other names of MailMessage and Event.
    /// </summary>
    [Flags]
    public enum ItemType
    {
        None = 0,
        MailMessage = 1,
        Mail = MailMessage,
        Contact = 2,
        Event = 4,
        Calendar = Event,
        Task = 8,
        Note = 16
    }
}
