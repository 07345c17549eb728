namespace MailClient.IM
{
    /// <summary>What a message's sender did to it after sending it.</summary>
    public enum IMMessageChange
    {
        /// <summary>Corrected its text.</summary>
        Edited,
        /// <summary>Took it back.</summary>
        Deleted,
        /// <summary>Set the reactions a user put on it.</summary>
        Reactions
    }
}
