namespace MailClient.IM
{
    /// <summary>
    /// What a chat user is doing in a conversation (the XMPP chat states).
    /// </summary>
    public enum ChatStateType
    {
        Active,
        Composing,
        Paused,
        Inactive,
        Gone
    }
}
