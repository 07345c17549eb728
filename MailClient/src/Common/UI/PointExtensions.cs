using System.Drawing;

namespace MailClient.Common.UI
{
    /// <summary>Sums of points: a position within a part added to the part's position.</summary>
    public static class PointExtensions
    {
        public static Point Add(this Point point, Point offset)
        {
            return new Point(point.X + offset.X, point.Y + offset.Y);
        }
    }
}
