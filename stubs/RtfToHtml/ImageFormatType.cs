// Stands in for the RTF converter library's ImageFormatType.
namespace RtfToHtml
{
    /// <summary>The file format of a picture taken out of an RTF document.</summary>
    public enum ImageFormatType
    {
        Bmp,
        Emf,
        Exif,
        Gif,
        Icon,
        Jpeg,
        MemoryBmp,
        Png,
        Tiff,
        Wmf
    }
}
