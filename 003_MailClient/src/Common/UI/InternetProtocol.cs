using System.Drawing;

namespace MailClient.Common.UI
{
    /// <summary>The program's own URL schemes that its pages in the browser layer load from.</summary>
    public static class InternetProtocol
    {
        /// <summary>The program's pictures: image:&lt;name&gt;?size=WxH[&amp;inverted=1].</summary>
        public static class ImageProtocol
        {
            public const string Scheme = "image";

            public static string GetImageUrl(string name, Size size, bool inverted = false)
            {
                return $"{Scheme}:{System.Uri.EscapeDataString(name)}?size={size.Width}x{size.Height}" + (inverted ? "&inverted=1" : string.Empty);
            }
        }
    }
}
