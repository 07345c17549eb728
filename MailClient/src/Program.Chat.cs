namespace MailClient
{
    public static partial class Program
    {
        /// <summary>True once the program is closing (the windows stop looking up chat items then).</summary>
        public static bool ShuttingDown => MailClient.Common.UI.Marshalling.ShuttingDown;

        /// <summary>The chat manager follows the chat accounts (from before they go online, so nothing they receive is missed).</summary>
        private static void InitializeChat()
        {
            MailClient.IM.IMManager.Instance.Attach(AccountManager);
            // Once, however often the program is initialized: a second handler would show the chat twice.
            MailClient.IM.IMManager.Instance.ChatStarted -= ShowChat;
            MailClient.IM.IMManager.Instance.ChatStarted += ShowChat;
        }

        /// <summary>A chat started is shown in the chat view of the main window it was started from (else the first one).</summary>
        private static void ShowChat(object sender, MailClient.IM.ChatStartedEventArgs e)
        {
            var main = e.Owner?.FindForm() as MailClient.UI.Forms.formMain
                ?? System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.OfType<MailClient.UI.Forms.formMain>(System.Windows.Forms.Application.OpenForms))
                ?? new MailClient.UI.Forms.formMain();
            main.Show();
            main.ShowChatView(e.Properties, e.HistoryProvider);
            e.Handled = true;
        }
    }
}
