namespace MailClient.UI.BalloonDetail
{
    /// <summary>Where a balloon stands beside what it tells of.</summary>
    public enum BalloonAlignment
    {
        Top,
        Bottom,
        MiddleRight
    }
}
