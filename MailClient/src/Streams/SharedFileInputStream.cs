using System.IO;

namespace MailClient.Streams
{
    /// <summary>Reads a file that others may read (and write) at the same time.</summary>
    public class SharedFileInputStream : FileStream, ISharedInputStream
    {
        public SharedFileInputStream(string path) : base(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)
        {
        }
    }
}
