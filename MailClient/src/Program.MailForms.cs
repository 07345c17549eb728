using MailClient.Security;

namespace MailClient
{
    public static partial class Program
    {
        /// <summary>The user verification asked for before keys and certificates are imported.</summary>
        public static BiometricProtection BiometricProtection { get; } = new BiometricProtection();

        /// <summary>The rules mail is filtered with, kept in the data folder.</summary>
        public static MailClient.Filters.MailFilterManager MailFilterManager { get; private set; }

        /// <summary>Made by Initialize over the data folder.</summary>
        internal static void InitializeMailForms()
        {
            MailFilterManager = new MailClient.Filters.MailFilterManager(DataLocation);
        }

        /// <summary>The folders items were last moved to.</summary>
        public static MailClient.UI.FolderHistory MoveToFolderHistory { get; } = new MailClient.UI.FolderHistory();

        /// <summary>The folders items were last copied to.</summary>
        public static MailClient.UI.FolderHistory CopyToFolderHistory { get; } = new MailClient.UI.FolderHistory();
    }
}
