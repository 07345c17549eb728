/*
 * Checks that an account added through one DesktopAccountManager is read back by a second manager
 * over the same folder, together with the local default account, and that an unknown id gives
 * null. The folder is a fresh temporary directory, deleted at the end.
 */
using System;
using System.IO;
using MailClient.Accounts;
using MailClient.Protocols.Imap;
using Xunit;

namespace MailClient.Tests
{
    public class DesktopAccountManagerTests
    {
        [Fact]
        public void SavedAccountsAreLoadedAgainAndAnUnknownIdGivesNoAccount()
        {
            var folder = Path.Combine(Path.GetTempPath(), "mailim-accounts-" + Guid.NewGuid());
            var first = new DesktopAccountManager(folder);
            var imap = new ImapAccountConfiguration { AccountName = "Work", Host = "imap.example.org" };
            imap.EmailAddress.Address = "me@example.org";
            first.Add(imap);

            var second = new DesktopAccountManager(folder);

            var loaded = Assert.IsType<ImapAccount>(second.GetAccountById(imap.ConfigurationUID));
            Assert.Equal("imap.example.org", loaded.IMAPConfiguration.Host);
            Assert.Equal("me@example.org", loaded.MailConfiguration.EmailAddress.Address);
            Assert.Equal(first.DefaultLocalAccount.Configuration.ConfigurationUID, second.DefaultLocalAccount.Configuration.ConfigurationUID);
            // Two accounts are expected: the added IMAP account and the default local one, whose
            // configuration id is the same in both managers.
            Assert.Equal(2, second.Accounts.Count);
            Assert.Null(second.GetAccountById("no-such-account"));
            Directory.Delete(folder, true);
        }
    }
}
