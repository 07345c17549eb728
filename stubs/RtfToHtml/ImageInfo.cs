// Stands in for the RTF converter library's ImageInfo.
namespace RtfToHtml
{
    /// <summary>A picture of a converted document: the file the HTML points at and its format.</summary>
    public class ImageInfo
    {
        public ImageInfo(string path, ImageFormatType imageFormat)
        {
            Path = path;
            ImageFormat = imageFormat;
        }

        public string Path { get; }

        public ImageFormatType ImageFormat { get; }
    }
}
