namespace MailClient
{
    public static partial class Program
    {
        /// <summary>The chat manager follows the chat accounts (from before they go online, so nothing they receive is missed).</summary>
        private static void InitializeChat()
        {
            MailClient.IM.IMManager.Instance.Attach(AccountManager);
        }
    }
}
