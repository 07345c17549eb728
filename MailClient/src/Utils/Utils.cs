using System;
using System.IO;

namespace MailClient.Utils
{
    public static class Utils
    {
        /// <summary>The MIME type of files with the extension (".pdf" or "pdf"); application/octet-stream when unknown.</summary>
        public static string MimeTypeFromExtension(string extension)
        {
            return System.Web.MimeMapping.GetMimeMapping("file." + extension.TrimStart('.'));
        }

        /// <summary>The MIME type of a file by its name's extension; application/octet-stream when unknown.</summary>
        public static string MimeTypeFromFilename(string fileName)
        {
            return System.Web.MimeMapping.GetMimeMapping(string.IsNullOrEmpty(fileName) ? "file" : Path.GetFileName(fileName));
        }

        /// <summary>Whether one of the program's windows is the active one.</summary>
        public static bool IsApplicationActive => System.Windows.Forms.Form.ActiveForm != null;

        /// <summary>The user's Downloads folder.</summary>
        public static string GetDownloadsPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");
        }

        /// <summary>Opens the file's folder in the system's file manager, the file selected where it can be.</summary>
        public static void OpenFolderWithFileSelect(string fileName)
        {
            var startInfo = Environment.OSVersion.Platform == PlatformID.Unix
                ? new System.Diagnostics.ProcessStartInfo("xdg-open", "\"" + Path.GetDirectoryName(fileName) + "\"") { UseShellExecute = false }
                : new System.Diagnostics.ProcessStartInfo("explorer.exe", "/select,\"" + fileName + "\"");
            System.Diagnostics.Process.Start(startInfo)?.Dispose();
        }
    }
}
