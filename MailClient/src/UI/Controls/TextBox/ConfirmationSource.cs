namespace MailClient.UI.Controls.TextBox
{
    /// <summary>How a suggestion was chosen.</summary>
    public enum ConfirmationSource
    {
        EnterKey,
        TabKey,
        Mouse
    }
}
