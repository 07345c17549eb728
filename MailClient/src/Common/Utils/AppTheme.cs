namespace MailClient.Common.Utils
{
    /// <summary>
    /// The application's appearance: light or dark.
    /// </summary>
    public enum AppTheme
    {
        Light,
        Dark
    }
}
