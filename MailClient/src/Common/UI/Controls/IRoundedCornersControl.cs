namespace MailClient.Common.UI.Controls
{
    /// <summary>A control drawn with rounded corners of a radius it is given.</summary>
    public interface IRoundedCornersControl
    {
        int RoundedCornerRadius { get; set; }

        bool AllowRoundedCorners { get; set; }
    }
}
