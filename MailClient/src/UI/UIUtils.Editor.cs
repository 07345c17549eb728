using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MailClient.Common.UI.Controls.CefWebBrowserEx;
using MailClient.UI.Forms.HtmlEditing;
using HtmlEditorControl;

namespace MailClient.UI
{
    public static partial class UIUtils
    {
        /// <summary>Saves the image in the format, making the file's folder when it is missing.</summary>
        public static void SaveImageToFile(Image image, string fileName, ImageFormat format)
        {
            string folder = Path.GetDirectoryName(fileName);
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);
            image.Save(fileName, format);
        }

        /// <summary>The data's picture: a bitmap in it, else the first image file it drops; null when it has none.</summary>
        public static Image GetImageFromDataObject(IDataObject dataObject)
        {
            if (dataObject == null)
                return null;
            if (dataObject.GetDataPresent(DataFormats.Bitmap) && dataObject.GetData(DataFormats.Bitmap) is Image bitmap)
                return bitmap;
            if (dataObject.GetData(DataFormats.FileDrop) is string[] files)
            {
                string file = files.FirstOrDefault(f => BaseUtilsImageExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()) && File.Exists(f));
                if (file != null)
                {
                    using (var stream = File.OpenRead(file))
                    using (var image = Image.FromStream(stream))
                        return new Bitmap(image);
                }
            }
            return null;
        }

        private static readonly string[] BaseUtilsImageExtensions = { ".png", ".jpg", ".jpeg", ".gif", ".bmp", ".tif", ".tiff" };

        /// <summary>
        /// The translation of the browser's selected text: the text is shown for translating and,
        /// in an editor (editable), the translation given replaces the selection.
        /// </summary>
        public static void ShowTranslateDialog(CefWebBrowserEx browser, bool editable)
        {
            if (!(browser is HtmlEditorBrowser editor))
                return;
            editor.GetSelectedText(text =>
            {
                string translation = FormEditHtml.Edit(browser.FindForm(), Resources.UI.HtmlEditorDialogs.Translate, text);
                if (editable && translation != null && translation != text)
                    editor.SetSelectedText(translation);
            });
        }
    }
}
