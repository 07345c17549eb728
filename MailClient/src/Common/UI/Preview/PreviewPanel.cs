using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MailClient.Utils;

namespace MailClient.Common.UI.Preview
{
    /// <summary>
    /// Shows contents for a quick look: each is saved to a file of its own in a temporary folder
    /// and handed to the program the system has for its kind (xdg-open on Linux).
    /// </summary>
    public static class PreviewPanel
    {
        /// <summary>Whether the system has a way to show files: the shell, or xdg-open on Linux.</summary>
        public static bool IsSupported =>
            System.Environment.OSVersion.Platform != PlatformID.Unix || File.Exists("/usr/bin/xdg-open");

        /// <summary>
        /// Saves the contents and shows each as its save completes; an error of one is shown over
        /// the owner. False when there is nothing to show or no way to show it.
        /// </summary>
        public static bool Preview(IEnumerable<IContent> contents, IWin32Window owner)
        {
            var list = contents?.ToList() ?? new List<IContent>();
            if (list.Count == 0 || !IsSupported)
                return false;
            foreach (var content in list)
            {
                string folder = TemporaryFilesManager.CreateTemporarySubfolder();
                string path = Path.Combine(folder, PathUtils.CreateValidFilename(string.IsNullOrEmpty(content.Filename) ? content.Title ?? "preview" : content.Filename));
                content.Save(path, (outPath, error) =>
                {
                    if (error != null)
                        Marshalling.SafeBeginInvoke(owner as Control ?? Marshalling.InvokeForm, () => MessageBox.Show(owner, error.Message, content.Title, MessageBoxButtons.OK, MessageBoxIcon.Error));
                    else if (outPath != null)
                        MailClient.UI.UIUtils.OpenFileInDefaultApp(outPath);
                }, CancellationToken.None);
            }
            return true;
        }
    }
}
