using System.IO;

namespace MailClient.Streams
{
    /// <summary>The program's stream over bytes in memory.</summary>
    public class ScatteredMemoryStream : MemoryStream
    {
        public ScatteredMemoryStream()
        {
        }

        /// <summary>A stream that can be read and written, holding a copy of the bytes.</summary>
        public ScatteredMemoryStream(byte[] bytes)
        {
            Write(bytes, 0, bytes.Length);
            Position = 0;
        }
    }
}
