using System.Drawing;

namespace MailClient.Common.UI
{
    /// <summary>The program's own URL schemes that its pages in the browser layer load from.</summary>
    public static class InternetProtocol
    {
        /// <summary>The program's scheme of a message's own parts (msg:), beside the links a message holds.</summary>
        public static class MsgProtocol
        {
            public const string Scheme = "msg";

            /// <summary>The address a request of a page asks for, as it is to be opened: without the white space around it.</summary>
            public static string TranslateRequestUrl(Xilium.CefGlue.CefRequest request)
            {
                return request.Url?.Trim();
            }

            /// <summary>
            /// The address as an absolute URL: resolved against the base when there is one; a bare
            /// "www." host gets http:, an e-mail address mailto:. Null when it can't be made absolute.
            /// </summary>
            public static string CreateAbsoluteUrl(string baseUrl, string url)
            {
                url = url?.Trim();
                if (string.IsNullOrEmpty(url))
                    return null;
                if (System.Uri.TryCreate(url, System.UriKind.Absolute, out System.Uri absolute))
                    return absolute.OriginalString;
                if (!string.IsNullOrEmpty(baseUrl) && System.Uri.TryCreate(baseUrl, System.UriKind.Absolute, out System.Uri baseUri) && System.Uri.TryCreate(baseUri, url, out System.Uri resolved))
                    return resolved.AbsoluteUri;
                if (url.StartsWith("www.", System.StringComparison.OrdinalIgnoreCase))
                    return "http://" + url;
                if (url.IndexOf('@') > 0 && url.IndexOf(' ') < 0)
                    return "mailto:" + url;
                return null;
            }
        }

        /// <summary>The program's pictures: image:&lt;name&gt;?size=WxH[&amp;inverted=1].</summary>
        public static class ImageProtocol
        {
            public const string Scheme = "image";

            /// <summary>Pictures added while the program runs (avatars...), by name.</summary>
            private static readonly System.Collections.Generic.Dictionary<string, Image> addedImages = new System.Collections.Generic.Dictionary<string, Image>();

            /// <summary>Picture lists added while the program runs, by name: a list gives its picture of the size asked.</summary>
            private static readonly System.Collections.Generic.Dictionary<string, MailClient.Common.UI.ImageList.ImageList> addedImageLists = new System.Collections.Generic.Dictionary<string, MailClient.Common.UI.ImageList.ImageList>();

            /// <param name="flip">The picture inverted (for dark themes).</param>
            public static string GetImageUrl(string name, Size size, bool flip = false)
            {
                return $"{Scheme}:{System.Uri.EscapeDataString(name)}?size={size.Width}x{size.Height}" + (flip ? "&inverted=1" : string.Empty);
            }

            /// <summary>Gives the name a picture list (its pictures then serve the name at any size).</summary>
            public static void AddImageList(string name, MailClient.Common.UI.ImageList.ImageList imageList)
            {
                lock (addedImages)
                    addedImageLists[name] = imageList;
            }

            /// <summary>Gives the name the picture, in place of any it had.</summary>
            public static void AddOrReplaceImage(string key, Image image)
            {
                lock (addedImages)
                    addedImages[key] = image;
            }

            /// <summary>Gives the name the picture; the name has none yet (ContainsKey).</summary>
            public static void AddImage(string key, Image image)
            {
                lock (addedImages)
                    addedImages.Add(key, image);
            }

            /// <summary>Whether the name has a picture added (or a picture list); with includeOwn, also one of the program's own pictures.</summary>
            public static bool ContainsKey(string key, bool includeOwn)
            {
                lock (addedImages)
                {
                    if (addedImages.ContainsKey(key) || addedImageLists.ContainsKey(key))
                        return true;
                }
                return includeOwn && typeof(InternetProtocol).Assembly.GetManifestResourceInfo("MailClient.UI.Images." + key + ".png") != null;
            }

            /// <summary>Takes the picture of the name away, when there is one.</summary>
            public static void RemoveImageIfExists(string key)
            {
                lock (addedImages)
                    addedImages.Remove(key);
            }

            /// <summary>The picture of the name at the size (inverted): an added picture, else one of an added list, else the program's own.</summary>
            public static Image GetImage(string key, Size size, bool inverted)
            {
                lock (addedImages)
                {
                    if (addedImages.TryGetValue(key, out var image))
                        return image;
                    if (addedImageLists.TryGetValue(key, out var list))
                        return list.GetSuitableImageForSize(size, inverted);
                }
                return GetImage(key);
            }

            /// <summary>The picture's name in an image: URL (what GetImageUrl was given); the URL itself when it is not one.</summary>
            public static string GetKeyFromUrl(System.ReadOnlySpan<char> url)
            {
                string text = url.ToString();
                if (!text.StartsWith(Scheme + ":", System.StringComparison.OrdinalIgnoreCase))
                    return text;
                text = text.Substring(Scheme.Length + 1);
                int query = text.IndexOf('?');
                return System.Uri.UnescapeDataString(query < 0 ? text : text.Substring(0, query));
            }

            /// <summary>The picture added for the name, else the program's picture of the name; null when it has none.</summary>
            public static Image GetImage(string key)
            {
                lock (addedImages)
                {
                    if (addedImages.TryGetValue(key, out var added))
                        return added;
                }
                using (var stream = typeof(InternetProtocol).Assembly.GetManifestResourceStream("MailClient.UI.Images." + key + ".png"))
                    return stream == null ? null : new Bitmap(Image.FromStream(stream));
            }
        }
    }
}
