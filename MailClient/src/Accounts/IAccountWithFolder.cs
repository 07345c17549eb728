using MailClient.Storage.Application;

namespace MailClient.Accounts
{
    /// <summary>An account that keeps folders, and may have folders of the special types.</summary>
    public interface IAccountWithFolder : IAccount
    {
        /// <summary>Whether the account can have a folder of that special type.</summary>
        bool CanHaveSpecialFolder(SpecialFolderType type);
    }
}
