using MailClient.Common.UI.ImageList;

namespace MailClient.UI
{
    /// <summary>The program's small pictures as image lists, embedded as MultiResImageResources' are.</summary>
    internal static class ImageResources
    {
        internal static ImageList Cross => MultiResImageResources.Get("Cross");
    }
}
