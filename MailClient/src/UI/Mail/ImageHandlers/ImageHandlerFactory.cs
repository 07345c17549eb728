using System;

namespace MailClient.UI.Mail.ImageHandlers
{
    public static class ImageHandlerFactory
    {
        /// <summary>The handler of an image's source: a file, a data: URI or a web address; null for another.</summary>
        public static IImageHandler GetImageHandler(string uri)
        {
            if (string.IsNullOrEmpty(uri))
                return null;
            if (uri.StartsWith("data:", StringComparison.OrdinalIgnoreCase))
                return new DataUriImageHandler(uri);
            if (!Uri.TryCreate(uri, UriKind.Absolute, out Uri parsed))
                return null;
            if (parsed.IsFile)
                return new FileImageHandler(parsed.LocalPath);
            if (parsed.Scheme == Uri.UriSchemeHttp || parsed.Scheme == Uri.UriSchemeHttps)
                return new RemoteImageHandler(parsed);
            return null;
        }
    }
}
