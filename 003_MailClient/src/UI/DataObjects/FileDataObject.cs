using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace MailClient.UI.DataObjects
{
    /// <summary>
    /// Files promised by a data object rather than given as paths: files not on disk
    /// (BaseDataObject.FileDescriptorsFormat), which the receiver has written to a folder of its own.
    /// </summary>
    public static class FileDataObject
    {
        public static bool IsFilePromise(IDataObject dataObject)
        {
            return dataObject.GetData(BaseDataObject.FileDescriptorsFormat) is IFileDescriptor[];
        }

        /// <summary>Writes each promised file to a new temporary folder and gives its path to received.</summary>
        public static void ReceivePromisedFiles(IDataObject dataObject, Action<string> received)
        {
            if (dataObject.GetData(BaseDataObject.FileDescriptorsFormat) is IFileDescriptor[] descriptors)
                foreach (string file in WriteFiles(descriptors))
                    received(file);
        }

        /// <summary>The files written to a new temporary folder, under their names made safe for it.</summary>
        internal static string[] WriteFiles(IFileDescriptor[] descriptors)
        {
            string folder = Path.Combine(Path.GetTempPath(), "Mailim-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return descriptors.Select(descriptor =>
            {
                string name = string.Concat(descriptor.Name.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c));
                string path = Path.Combine(folder, name);
                using (var source = descriptor.GetStream())
                using (var target = File.Create(path))
                    source.CopyTo(target);
                return path;
            }).ToArray();
        }
    }
}
