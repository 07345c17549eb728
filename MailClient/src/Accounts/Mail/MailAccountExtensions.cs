/*
 * Reports whether an account's OAuth provider requests the "profile" scope for that account's
 * type.
 */
using System.Linq;

namespace MailClient.Accounts.Mail
{
	internal static class MailAccountExtensions
	{
		public static bool SupportsProfileName(this IAccountConfiguration accountConfiguration)
		{
			// Non-OAuth configurations and providers that OAuthHelper cannot create both yield
			// false.
			if (accountConfiguration is IAccountConfigurationWithOAuth accountConfigurationWithOAuth && OAuthHelper.TryCreate(accountConfigurationWithOAuth.ProviderName, out OAuthHelper helper) && helper.Scopes(accountConfiguration.AccountType).Contains("profile"))
			{
				return true;
			}
			return false;
		}
	}
}
