/*
 * Tells by file extension whether a file is an image, checking against a fixed list compared
 * case-insensitively.
 */
using System;
using System.Linq;

namespace MailClient.Utils
{
    public static class BaseUtils
    {
        private static readonly string[] imageExtensions = { ".png", ".jpg", ".jpeg", ".gif", ".bmp", ".tif", ".tiff", ".ico", ".webp", ".svg" };

        /// <summary>Whether files with the extension (".png" or "png") are images.</summary>
        public static bool IsImage(string extension)
        {
            if (string.IsNullOrEmpty(extension))
                return false;
            // A missing dot is added, so "png" and ".PNG" both match. A lone "." does not match
            // anything in the list.
            string normalized = extension.StartsWith(".") ? extension : "." + extension;
            return imageExtensions.Contains(normalized, StringComparer.OrdinalIgnoreCase);
        }
    }
}
