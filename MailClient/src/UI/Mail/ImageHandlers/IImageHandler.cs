using System.IO;

namespace MailClient.UI.Mail.ImageHandlers
{
    /// <summary>Where an image of a document comes from: its data and its file name.</summary>
    public interface IImageHandler
    {
        /// <summary>The image's data; null when it can't be had.</summary>
        Stream GetDataStream();

        /// <summary>The image's file name (its extension tells its format).</summary>
        string GetName();

        /// <summary>Lets go of a stream GetDataStream gave.</summary>
        void CloseDataStream(Stream stream);
    }
}
