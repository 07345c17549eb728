namespace MailClient.Accounts
{
    public static class DesktopAccountUtils
    {
        /// <summary>The names of what an account of the type serves, as the user reads them: "Mail, Calendar".</summary>
        public static string AccountTypeToString(AccountType accountType) => MobileAccountUtils.AccountTypeToString(accountType);
    }
}
