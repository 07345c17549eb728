namespace MailClient.Settings
{
    /// <summary>The prefix a forwarded message's subject gets.</summary>
    public enum SubjectForwardsStyleOptions
    {
        Fwd,
        FW
    }
}
