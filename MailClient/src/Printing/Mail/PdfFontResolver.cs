/*
 * Implements PDFsharp's IFontResolver by searching a fixed list of font folders for a known
 * regular or bold TrueType file and returning that file's bytes when PDFsharp asks for a face.
 * ResolveTypeface turns every request into one of two face names, and GetFont turns that name back
 * into a file, falling back to any .ttf found. Each call searches the disk again; nothing is
 * cached.
 */
using System;
using System.IO;
using System.Linq;
using PdfSharp.Fonts;

namespace MailClient.Printing.Mail
{
    /// <summary>
    /// Gives PDFsharp the fonts of the system: every family is drawn with one sans-serif font
    /// found among the system's fonts (DejaVu Sans, Liberation Sans or Arial), in its regular or
    /// bold face.
    /// </summary>
    public class PdfFontResolver : IFontResolver
    {
        /// <summary>
        /// Searched in this order, the most specific folder first; empty or missing entries are
        /// skipped, so the one list serves Linux folders and the system fonts folder alike.
        /// </summary>
        private static readonly string[] folders =
        {
            "/usr/share/fonts/truetype/dejavu",
            "/usr/share/fonts/truetype/liberation",
            "/usr/share/fonts/truetype",
            "/usr/share/fonts",
            Environment.GetFolderPath(Environment.SpecialFolder.Fonts)
        };

        /// <summary>
        /// File names tried in each folder, in this order; each position matches the same position
        /// in boldNames.
        /// </summary>
        private static readonly string[] regularNames = { "DejaVuSans.ttf", "LiberationSans-Regular.ttf", "arial.ttf" };

        private static readonly string[] boldNames = { "DejaVuSans-Bold.ttf", "LiberationSans-Bold.ttf", "arialbd.ttf" };

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            // Italic is ignored; bold gets Sans-Bold only when a bold file exists, so a bold
            // request on a system without one is drawn in the regular face.
            return new FontResolverInfo(bold && Find(boldNames) != null ? "Sans-Bold" : "Sans-Regular");
        }

        public byte[] GetFont(string faceName)
        {
            // Any face name other than Sans-Bold, an unknown one included, gets the regular file.
            string file = faceName == "Sans-Bold" ? Find(boldNames) : Find(regularNames);
            // Fallback: the first .ttf found below any of the folders, in enumeration order,
            // whatever its style.
            if (file == null)
                file = folders.Where(f => !string.IsNullOrEmpty(f) && Directory.Exists(f))
                    .SelectMany(f => Directory.EnumerateFiles(f, "*.ttf", SearchOption.AllDirectories)).FirstOrDefault();
            if (file == null)
                throw new FileNotFoundException("No TrueType font was found on this system.");
            return File.ReadAllBytes(file);
        }

        private static string Find(string[] names)
        {
            // Folder order wins over name order: any listed name in an earlier folder beats an
            // earlier name in a later folder. Subfolders are searched too, so /usr/share/fonts
            // reaches files anywhere below it.
            foreach (string folder in folders.Where(f => !string.IsNullOrEmpty(f) && Directory.Exists(f)))
            {
                foreach (string name in names)
                {
                    string path = Directory.EnumerateFiles(folder, name, SearchOption.AllDirectories).FirstOrDefault();
                    if (path != null)
                        return path;
                }
            }
            return null;
        }
    }
}
