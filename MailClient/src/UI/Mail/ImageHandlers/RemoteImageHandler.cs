/*
 * Downloads an image over HTTP when its data is asked for, and names it after the last segment of
 * the URL path.
 */
using System;
using System.IO;
using System.Net.Http;
using Microsoft.Extensions.DependencyInjection;

namespace MailClient.UI.Mail.ImageHandlers
{
    /// <summary>An image on a web server: its data downloaded when asked for.</summary>
    public class RemoteImageHandler : IImageHandler
    {
        private readonly Uri uri;

        public RemoteImageHandler(Uri uri)
        {
            this.uri = uri;
        }

        public Stream GetDataStream()
        {
            var client = Program.ServiceProvider.GetRequiredService<IHttpClientFactory>().CreateClient();
            // This blocks the calling thread until the whole body is read. A failed request throws
            // rather than returning null.
            byte[] data = client.GetByteArrayAsync(uri).GetAwaiter().GetResult();
            return new MemoryStream(data);
        }

        public string GetName()
        {
            string name = Path.GetFileName(uri.LocalPath);
            return string.IsNullOrEmpty(name) ? "image.png" : name;
        }

        public void CloseDataStream(Stream stream) => stream.Dispose();
    }
}
