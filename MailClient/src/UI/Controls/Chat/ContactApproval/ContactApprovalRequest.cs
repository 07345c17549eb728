namespace MailClient.UI.Controls.Chat.ContactApproval
{
    /// <summary>A request the chat shows for the user to accept, reject, or (the user's own) cancel.</summary>
    public class ContactApprovalRequest
    {
        public ContactApprovalRequest(ApprovalType approvalType, string inviterUin, string contactOid)
        {
            ApprovalType = approvalType;
            InviterUin = inviterUin;
            ContactOid = contactOid;
        }

        public ApprovalType ApprovalType { get; }

        /// <summary>Who asks.</summary>
        public string InviterUin { get; }

        /// <summary>The contact (or server) asked for.</summary>
        public string ContactOid { get; }
    }
}
