/*
 * Draws a picture clipped to the ellipse inscribed in its bounds, so square bounds give a round
 * avatar.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MailClient.Common.UI
{
    /// <summary>Drawing of people's pictures.</summary>
    public static class AvatarPaintUtils
    {
        /// <summary>Draws the picture into the bounds as a circle, smoothed.</summary>
        public static void DrawAvatar(Graphics graphics, Image image, Rectangle bounds)
        {
            // The state is saved so the clip and quality modes set below are undone in finally,
            // even if drawing throws.
            var state = graphics.Save();
            try
            {
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                using var clip = new GraphicsPath();
                // One pixel less in width and height keeps the ellipse's right and bottom edges
                // inside the bounds.
                clip.AddEllipse(bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
                graphics.SetClip(clip);
                graphics.DrawImage(image, bounds);
            }
            finally
            {
                graphics.Restore(state);
            }
        }
    }
}
