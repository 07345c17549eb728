namespace MailClient.Settings
{
    /// <summary>How unread rows stand out: their text colour, with the background when the theme asks (TextAndBackgroundIfByDefault), or their text colour only.</summary>
    public enum TextAndBackgroundStyleForUnreadOptions
    {
        TextAndBackgroundIfByDefault,
        Text
    }
}
