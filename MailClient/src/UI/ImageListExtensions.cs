using System;
using System.Drawing;
using MailClient.Common.UI.ImageList;

namespace MailClient.UI
{
    public static class ImageListExtensions
    {
        /// <summary>A copy of the image list, its pixels of one colour turned into another (their alpha kept), at each of its sizes.</summary>
        public static ImageList Recolored(this ImageList imageList, Color from, Color to)
        {
            var recolored = new ImageList();
            foreach (ImageListSize size in Enum.GetValues(typeof(ImageListSize)))
            {
                var image = imageList.GetSuitableImageForSizeRecolored(null, new Size((int)size, (int)size), from, to);
                if (image != null)
                    recolored.AddImage(image, size);
            }
            return recolored;
        }
    }
}
