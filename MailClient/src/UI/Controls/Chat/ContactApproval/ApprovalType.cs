namespace MailClient.UI.Controls.Chat.ContactApproval
{
    /// <summary>What a request waiting for the user's answer asks.</summary>
    public enum ApprovalType
    {
        /// <summary>To add the user as a contact.</summary>
        Contact,

        /// <summary>To join the server.</summary>
        JoinServer,
    }
}
