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

        /// <summary>Whether the data holds files with their contents (not on disk: BaseDataObject.FileDescriptorsFormat).</summary>
        public static bool IsFileDataObject(IDataObject dataObject)
        {
            return dataObject.GetData(BaseDataObject.FileDescriptorsFormat) is IFileDescriptor[];
        }

        /// <summary>The files the data holds, written to a new temporary folder; none when it holds none.</summary>
        public static string[] SaveFilesToTemp(IWin32Window owner, IDataObject dataObject)
        {
            return dataObject.GetData(BaseDataObject.FileDescriptorsFormat) is IFileDescriptor[] descriptors ? WriteFiles(descriptors) : new string[0];
        }

        /// <summary>Writes each promised file to a new temporary folder and gives its path to received; false when the data promises none.</summary>
        public static bool ReceivePromisedFiles(IDataObject dataObject, Action<string> received)
        {
            if (dataObject.GetData(BaseDataObject.FileDescriptorsFormat) is not IFileDescriptor[] descriptors)
                return false;
            foreach (string file in WriteFiles(descriptors))
                received(file);
            return true;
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
