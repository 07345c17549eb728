/*
 * Checks that OAuth helpers are made only for provider names the helper knows and that the known
 * provider's mail scopes are there. It also checks which account configurations report that the
 * profile name can be read: only the IMAP one set to that provider does.
 */
using MailClient.Accounts;
using MailClient.Accounts.Mail;
using MailClient.Protocols.Imap;
using MailClient.Protocols.Slack;
using Xunit;

namespace MailClient.Tests
{
    public class OAuthHelperTests
    {
        [Fact]
        public void HelpersAreMadeOnlyForKnownProvidersAndTheirScopesTellWhetherTheProfileNameCanBeRead()
        {
            Assert.True(OAuthHelper.TryCreate("Google", out var google));
            Assert.Contains("https://mail.google.com/", google.Scopes(AccountType.EMail));
            Assert.False(OAuthHelper.TryCreate("NoSuchProvider", out var none));
            Assert.Null(none);

            Assert.True(new ImapAccountConfiguration { ProviderName = "Google" }.SupportsProfileName());
            Assert.False(new ImapAccountConfiguration { ProviderName = "FastMail" }.SupportsProfileName());
            Assert.False(new ImapAccountConfiguration().SupportsProfileName());
            Assert.False(new SlackAccountConfiguration().SupportsProfileName());
        }
    }
}
