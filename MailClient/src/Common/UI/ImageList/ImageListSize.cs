namespace MailClient.Common.UI.ImageList
{
    /// <summary>The side, in pixels, of a square image in an image list.</summary>
    public enum ImageListSize
    {
        Size16 = 16,
        Size32 = 32,
        Size128 = 128,
        ExtraLarge = Size128
    }
}
