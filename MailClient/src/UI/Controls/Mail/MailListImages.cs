/*
 * Hands out the message list's glyph bitmaps. Each is fetched by name from the multi-resolution
 * resources on first use and then kept in its field, so every later read returns the same shared
 * Bitmap.
 */
using System.Drawing;

namespace MailClient.UI.Controls.Mail
{
    /// <summary>The glyphs of the message list's cells (blank placeholders), read once.</summary>
    internal static class MailListImages
    {
        private static Bitmap flag, unread, read, trash, attachment;

        public static Bitmap Flag => flag ??= Resources_MultiResImages.GetBitmap("Flag");

        public static Bitmap Unread => unread ??= Resources_MultiResImages.GetBitmap("Unread");

        public static Bitmap Read => read ??= Resources_MultiResImages.GetBitmap("Read");

        public static Bitmap Trash => trash ??= Resources_MultiResImages.GetBitmap("Trash");

        public static Bitmap Attachment => attachment ??= Resources_MultiResImages.GetBitmap("Attachment_32");
    }
}
