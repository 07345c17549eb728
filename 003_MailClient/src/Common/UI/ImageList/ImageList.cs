using System.Collections.Generic;
using System.Drawing;

namespace MailClient.Common.UI.ImageList
{
    /// <summary>
    /// One image in several sizes, for the screen's scale.
    /// </summary>
    public class ImageList
    {
        public ImageList(params Image[] images)
        {
            Images = images;
        }

        public IReadOnlyList<Image> Images { get; }
    }
}
