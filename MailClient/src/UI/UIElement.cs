namespace MailClient.UI
{
    /// <summary>
    /// The main-window views a new main window can open on.
    /// </summary>
    public enum UIElement
    {
        Mail,
        Event,
        Contact,
        Task,
        Attachment,
        Note,
        Chat
    }
}
