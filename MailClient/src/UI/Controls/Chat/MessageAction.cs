namespace MailClient.UI.Controls.Chat
{
    /// <summary>The actions the chat page's links ask for (a link's URL is the action's Value).</summary>
    public sealed class MessageAction
    {
        public static readonly MessageAction ReplyOption = new MessageAction("action:reply");

        public static readonly MessageAction ReplyAllOption = new MessageAction("action:replyall");

        public static readonly MessageAction ForwardOption = new MessageAction("action:forward");

        /// <summary>The sender's picture has come (the page asks for it to be shown).</summary>
        public static readonly MessageAction SenderAvatarLoadedOption = new MessageAction("action:senderavatarloaded");

        public static readonly MessageAction AcceptApproveOption = new MessageAction("action:acceptapprove");

        public static readonly MessageAction RejectApproveOption = new MessageAction("action:rejectapprove");

        public static readonly MessageAction CancelApproveOption = new MessageAction("action:cancelapprove");

        private MessageAction(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
