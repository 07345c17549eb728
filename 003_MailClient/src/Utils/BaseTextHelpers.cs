using System.Globalization;

namespace MailClient.Utils
{
    public static class BaseTextHelpers
    {
        /// <summary>A size in bytes as people read it ("12 KB", "3.4 MB"); with exact, the bytes after it ("12 KB (12,345 bytes)").</summary>
        public static string SizeToString(long size, bool exact)
        {
            string[] units = { "B", "KB", "MB", "GB", "TB" };
            double value = size;
            int unit = 0;
            for (; value >= 1024 && unit < units.Length - 1; unit++)
                value /= 1024;
            string text = (unit == 0 ? value.ToString("0", CultureInfo.CurrentCulture) : value.ToString(value < 10 ? "0.#" : "0", CultureInfo.CurrentCulture)) + " " + units[unit];
            return exact && unit > 0 ? text + " (" + size.ToString("N0", CultureInfo.CurrentCulture) + " B)" : text;
        }
    }
}
