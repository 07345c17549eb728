using System;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace MailClient.UI.DataObjects
{
    /// <summary>
    /// The base of the program's clipboard and drag data: a Windows Forms data object that can
    /// also offer files not on disk (IFileDescriptor), written to a temporary folder when a
    /// receiver asks for them as a file drop, and an image to show while dragging.
    /// </summary>
    public class BaseDataObject : DataObject, IComVisibleDataObject
    {
        /// <summary>The format of the offered files (IFileDescriptor[]).</summary>
        public const string FileDescriptorsFormat = "FileGroupDescriptorW";

        /// <summary>The format of the image shown while dragging.</summary>
        public const string DragImageFormat = "DragImageBits";

        private string[] writtenFiles;

        /// <summary>Offers the files; a receiver gets them through FileDataObject, or as a file drop.</summary>
        public void SetData(IFileDescriptor[] descriptors)
        {
            SetData(FileDescriptorsFormat, descriptors);
            writtenFiles = null;
        }

        public void SetDragAndDropImage(Image image)
        {
            SetData(DragImageFormat, image);
        }

        public override object GetData(string format, bool autoConvert)
        {
            if (format == DataFormats.FileDrop && !base.GetDataPresent(DataFormats.FileDrop, false) && base.GetData(FileDescriptorsFormat, false) is IFileDescriptor[] descriptors)
                return writtenFiles ??= FileDataObject.WriteFiles(descriptors);
            return base.GetData(format, autoConvert);
        }

        public override bool GetDataPresent(string format, bool autoConvert)
        {
            return base.GetDataPresent(format, autoConvert) || format == DataFormats.FileDrop && base.GetDataPresent(FileDescriptorsFormat, false);
        }

        /// <summary>
        /// The formats offered, the files not on disk as a file drop: their contents are read
        /// only in this program, and the clipboard passes on what it offers by value.
        /// </summary>
        public override string[] GetFormats(bool autoConvert)
        {
            var formats = base.GetFormats(autoConvert);
            return formats.Contains(FileDescriptorsFormat) ? formats.Where(f => f != FileDescriptorsFormat).Append(DataFormats.FileDrop).Distinct().ToArray() : formats;
        }

        /// <summary>The clipboard's data; null when the clipboard can't be read.</summary>
        public static IDataObject GetClipboardDataObject()
        {
            try
            {
                return Clipboard.GetDataObject();
            }
            catch (System.Runtime.InteropServices.ExternalException)
            {
                return null;
            }
        }
    }
}
