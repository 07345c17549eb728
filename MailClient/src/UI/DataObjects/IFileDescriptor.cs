using System;
using System.IO;

namespace MailClient.UI.DataObjects
{
    /// <summary>A file a data object offers without it being on disk: its name and how to read it.</summary>
    public interface IFileDescriptor
    {
        string Name { get; }

        Func<Stream> GetStream { get; }
    }
}
