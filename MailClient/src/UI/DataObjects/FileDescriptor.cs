/*
 * Pairs a file name with a delegate that opens the file's content.
 */
using System;
using System.IO;

namespace MailClient.UI.DataObjects
{
    public class FileDescriptor : IFileDescriptor
    {
        public string Name { get; set; }

        public Func<Stream> GetStream { get; set; }
    }
}
