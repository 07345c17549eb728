using System;

namespace MailClient.Note
{
    /// <summary>A note: its title and when it was made and last changed (local time).</summary>
    public interface INote
    {
        string Title { get; }

        DateTime Created { get; }

        DateTime LastModified { get; }
    }
}
