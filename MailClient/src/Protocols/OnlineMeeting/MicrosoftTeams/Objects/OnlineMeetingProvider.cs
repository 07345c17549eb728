namespace MailClient.Protocols.OnlineMeeting.MicrosoftTeams.Objects
{
    /// <summary>The service a Teams account makes its meetings with.</summary>
    public enum OnlineMeetingProvider
    {
        Unknown,
        Zoom,
        Skype,
        Teams
    }
}
