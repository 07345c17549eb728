namespace MailClient.UI
{
    /// <summary>How much of the event window shows: the basic fields, or every field.</summary>
    public enum FormMode
    {
        Basic,
        Advanced
    }
}
