using System.Text;
using System.Windows.Forms;

namespace MailClient.UI.DataObjects
{
    /// <summary>Puts HTML on the clipboard, in the clipboard's HTML format (with its offsets header) and as text.</summary>
    public static class ClipboardHelper
    {
        private const string StartFragment = "<!--StartFragment-->";
        private const string EndFragment = "<!--EndFragment-->";

        /// <summary>Puts the HTML fragment and its text on the clipboard.</summary>
        public static void CopyToClipboard(string html, string text)
        {
            var dataObject = new DataObject();
            dataObject.SetData(DataFormats.Html, GetHtmlFormat(html));
            dataObject.SetData(DataFormats.Text, text ?? string.Empty);
            dataObject.SetData(DataFormats.UnicodeText, text ?? string.Empty);
            Clipboard.SetDataObject(dataObject, true);
        }

        /// <summary>The fragment in the clipboard's HTML format: the header giving the byte offsets of the document and of the fragment.</summary>
        public static string GetHtmlFormat(string html)
        {
            const string header = "Version:0.9\r\nStartHTML:{0:D10}\r\nEndHTML:{1:D10}\r\nStartFragment:{2:D10}\r\nEndFragment:{3:D10}\r\n";
            string pre = "<html><body>" + StartFragment;
            string post = EndFragment + "</body></html>";
            int headerLength = string.Format(header, 0, 0, 0, 0).Length;
            int startHtml = headerLength;
            int startFragment = startHtml + Encoding.UTF8.GetByteCount(pre);
            int endFragment = startFragment + Encoding.UTF8.GetByteCount(html ?? string.Empty);
            int endHtml = endFragment + Encoding.UTF8.GetByteCount(post);
            return string.Format(header, startHtml, endHtml, startFragment, endFragment) + pre + html + post;
        }
    }
}
