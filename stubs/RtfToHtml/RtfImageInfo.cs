// Stands in for the RTF converter library's RtfImageInfo.
namespace RtfToHtml
{
    /// <summary>A picture of a converted document with its data as the RTF held it.</summary>
    public class RtfImageInfo : ImageInfo
    {
        public RtfImageInfo(string path, ImageFormatType imageFormat, byte[] imageData)
            : base(path, imageFormat)
        {
            ImageData = imageData;
        }

        public byte[] ImageData { get; }
    }
}
