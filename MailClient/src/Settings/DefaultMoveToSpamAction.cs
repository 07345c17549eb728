namespace MailClient.Settings
{
    /// <summary>What moving mail to Junk does without asking; Ask asks each time.</summary>
    public enum DefaultMoveToSpamAction
    {
        Ask,
        MoveWithoutNote,
        MoveAndBlockAddress,
        MoveAndBlockName
    }
}
