/*
 * Tests two account helpers: turning a set of account-type flags into display text, and writing a
 * configuration together with the configurations bound to it as one line of text. A nested test
 * configuration that is both mail and chat, and that holds a bindable list of bound
 * configurations, provides the tree to dump.
 */
using System.Text;
using MailClient.Accounts;
using MailClient.Collections;
using MailClient.Protocols.Imap;
using MailClient.Protocols.Slack;
using MailClient.Resources;
using Xunit;

namespace MailClient.Tests
{
    public class MobileAccountUtilsTests
    {
        /// <summary>
        /// It is both EMail and Chat, so the dump's AccountType for it is whatever the enum formats
        /// for that combination.
        /// </summary>
        private class GroupConfiguration : AccountConfiguration, IBindingAccountConfiguration
        {
            public override string ProtocolName => "Group";

            public override AccountType AccountType => AccountType.EMail | AccountType.Chat;

            public IBindableList<IAccountConfiguration> AccountConfigurations { get; } = new BindableList<IAccountConfiguration>();
        }

        [Fact]
        public void AccountTypeTextNamesEachKindInFixedOrder()
        {
            // The flags are passed as note, chat, mail, yet the text comes out as mail, chat,
            // note, so the order is set by the helper, not by the caller.
            Assert.Equal(Accounts_base.MailAccountName + ", " + Accounts_base.ChatAccountName + ", " + Accounts_base.NoteAccountName,
                MobileAccountUtils.AccountTypeToString(AccountType.Note | AccountType.Chat | AccountType.EMail));
            Assert.Equal("Mail, Calendar, Contacts", MobileAccountUtils.AccountTypeToString(AccountType.Mail | AccountType.Calendar | AccountType.Contact));
            // With no flag set, the result is an empty string and not a name.
            Assert.Equal(string.Empty, MobileAccountUtils.AccountTypeToString(AccountType.None));
        }

        [Fact]
        public void ConfigurationTreeDumpHoldsEachConfigurationAndItsBoundOnesInBraces()
        {
            var group = new GroupConfiguration { ConfigurationUID = "g" };
            group.Credentials.Username = "me";
            group.AccountConfigurations.Add(new ImapAccountConfiguration { ConfigurationUID = "i" });
            group.AccountConfigurations.Add(new SlackAccountConfiguration { ConfigurationUID = "s" });
            var output = new StringBuilder();

            // Each configuration is written as a bracketed field list. Its bound configurations
            // follow at once in braces, with nothing between them, and a space comes after the
            // closing brace.
            group.DumpConfigurationsTree(output);

            // An alias of EMail may stand for it in the enum's text, so that text is taken as it is.
            Assert.Equal($"[UID=g, Username=me, Protocol=Group, GetType=MailClient.Tests.MobileAccountUtilsTests+GroupConfiguration, AccountType={group.AccountType}] {{"
                + $"[UID=i, Username=, Protocol=IMAP, GetType=MailClient.Protocols.Imap.ImapAccountConfiguration, AccountType={AccountType.EMail}]"
                + "[UID=s, Username=, Protocol=Slack, GetType=MailClient.Protocols.Slack.SlackAccountConfiguration, AccountType=Chat]} ", output.ToString());
        }
    }
}
