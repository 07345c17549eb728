using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace MailClient.UI.Extensions
{
    public static class ImageExtensions
    {
        /// <summary>Appends the image as a data: URI (see the overload on the image).</summary>
        public static void GetBase64EncodedImageSource(this StringBuilder sb, Image image, string fileName, long length)
        {
            image.GetBase64EncodedImageSource(sb, fileName, length);
        }

        /// <summary>
        /// Writes the image as a data: URI, in the format the file name's extension names (PNG for
        /// another), to put in a document as an image's source.
        /// </summary>
        /// <param name="length">The size of the image's data as read, to size the buffer.</param>
        public static void GetBase64EncodedImageSource(this Image image, StringBuilder sb, string fileName, long length)
        {
            string extension = Path.GetExtension(fileName ?? string.Empty).TrimStart('.').ToLowerInvariant();
            ImageFormat format;
            string mime;
            switch (extension)
            {
                case "jpg":
                case "jpeg":
                    format = ImageFormat.Jpeg;
                    mime = "image/jpeg";
                    break;
                case "gif":
                    format = ImageFormat.Gif;
                    mime = "image/gif";
                    break;
                case "bmp":
                    format = ImageFormat.Bmp;
                    mime = "image/bmp";
                    break;
                default:
                    format = ImageFormat.Png;
                    mime = "image/png";
                    break;
            }
            using (var stream = new MemoryStream((int)Math.Max(0, Math.Min(length, int.MaxValue))))
            {
                image.Save(stream, format);
                sb.Append("data:").Append(mime).Append(";base64,").Append(Convert.ToBase64String(stream.GetBuffer(), 0, (int)stream.Length));
            }
        }
    }
}
