/*
 * Decodes an image embedded as a base64 data URI and names it after its media type.
 */
using System;
using System.IO;

namespace MailClient.UI.Mail.ImageHandlers
{
    /// <summary>An image written in its source (data:image/png;base64,...).</summary>
    public class DataUriImageHandler : IImageHandler
    {
        private readonly string uri;

        public DataUriImageHandler(string uri)
        {
            this.uri = uri;
        }

        public Stream GetDataStream()
        {
            int comma = uri.IndexOf(',');
            // ";base64" must appear before the first comma; any other data URI gives null. In
            // "data:image/png;base64,iVBO..." the comma is at 21, and everything after it is
            // decoded.
            if (comma < 0 || uri.LastIndexOf(";base64", comma, StringComparison.OrdinalIgnoreCase) < 0)
                return null;
            return new MemoryStream(Convert.FromBase64String(uri.Substring(comma + 1)));
        }

        /// <summary>"image" with the extension of the data's type (image/jpeg gives image.jpeg).</summary>
        public string GetName()
        {
            int slash = uri.IndexOf('/');
            int end = uri.IndexOfAny(new[] { ';', ',' });
            // For "image/svg+xml" the subtype is "svg+xml", which becomes "image.svg" below. If no
            // slash comes before the first ';' or ',', the name falls back to "image.png".
            string subtype = slash > 0 && end > slash ? uri.Substring(slash + 1, end - slash - 1) : "png";
            return "image." + subtype.Replace("+xml", string.Empty);
        }

        public void CloseDataStream(Stream stream) => stream.Dispose();
    }
}
