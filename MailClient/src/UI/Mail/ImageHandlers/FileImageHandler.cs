/*
 * Serves an image stored on disk: opens it read-only, or gives null when nothing exists at the
 * path, and names it by the path's last segment.
 */
using System.IO;

namespace MailClient.UI.Mail.ImageHandlers
{
    /// <summary>An image in a file.</summary>
    public class FileImageHandler : IImageHandler
    {
        private readonly string path;

        public FileImageHandler(string path)
        {
            this.path = path;
        }

        public Stream GetDataStream() => File.Exists(path) ? File.OpenRead(path) : null;

        public string GetName() => Path.GetFileName(path);

        public void CloseDataStream(Stream stream) => stream.Dispose();
    }
}
