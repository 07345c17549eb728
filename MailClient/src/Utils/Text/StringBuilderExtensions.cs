/*
 * Appends the rest of a reader as text, or the rest of a stream as base64, to a StringBuilder.
 */
using System.IO;
using System.Text;

namespace MailClient.Utils.Text
{
    public static class StringBuilderExtensions
    {
        /// <summary>Appends what is left in the reader.</summary>
        public static StringBuilder AppendReaderContent(this StringBuilder builder, TextReader reader)
        {
            var buffer = new char[4096];
            // Reads 4096-character chunks until Read returns 0 at the end of the input.
            for (int read; (read = reader.Read(buffer, 0, buffer.Length)) > 0;)
                builder.Append(buffer, 0, read);
            return builder;
        }

        /// <summary>Appends what is left in the stream, Base64-encoded.</summary>
        public static StringBuilder AppendAsBase64String(this StringBuilder builder, Stream stream)
        {
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                // GetBuffer can be longer than the data written, so only the first Length bytes
                // are encoded. For example, 3 bytes give 4 characters.
                return builder.Append(System.Convert.ToBase64String(memory.GetBuffer(), 0, (int)memory.Length));
            }
        }
    }
}
