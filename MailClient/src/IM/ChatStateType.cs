namespace MailClient.IM
{
    /// <summary>
    /// What a chat user is doing in a conversation. The user's own states are sent as the XMPP chat
    /// states (Composing, Paused, Active, Inactive, Gone; TypingStopped is Paused); those of others
    /// come as Typing (composing), None (paused or inactive: no longer typing), Active and
    /// Disconnected (gone).
    /// </summary>
    public enum ChatStateType
    {
        Active,
        Composing,
        Paused,
        Inactive,
        Gone,
        /// <summary>Someone else is typing.</summary>
        Typing,
        /// <summary>The user stopped typing for a while.</summary>
        TypingStopped,
        /// <summary>The user goes on typing.</summary>
        TypingContinue,
        /// <summary>Someone else is not typing (any more).</summary>
        None,
        /// <summary>Someone else left the conversation.</summary>
        Disconnected
    }
}
