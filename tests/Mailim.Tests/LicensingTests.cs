/*
 * Starts the program over a data folder prepared beforehand with a licensing account and a
 * restricted chat account, while the licence server named by an environment variable refuses the
 * licence. Starting, and a later attempt to add another restricted account, each show the
 * feature-restriction dialog, which is closed and its caption collected. The existing restricted
 * account stays offline, while an unrestricted chat account can still go online.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MailClient.Accounts;
using MailClient.Common.UI;
using MailClient.Licensing;
using MailClient.Protocols.Jabber;
using MailClient.Protocols.Slack;
using MailClient.Resources;
using Xunit;
using static MailClient.Licensing.Restrictions.FeatureRestriction;

namespace MailClient.Tests
{
    public class LicensingTests
    {
        [Fact]
        public void WithTheLicenceRefusedARestrictedChatServiceIsRefusedWithTheRestrictionDialog()
        {
            var server = Environment.GetEnvironmentVariable("MAILIM_LICENSE_SERVER");
            Assert.False(string.IsNullOrEmpty(server), "MAILIM_LICENSE_SERVER names the licence server's stand-in (.ci/test starts it)");
            var folder = Path.Combine(TestFolders.Root, "licensing-" + Guid.NewGuid());
            UiThread.Run(() =>
            {
                if (Marshalling.InvokeForm == null)
                    Marshalling.CreateInvokeForm();
                Directory.CreateDirectory(folder);
                // Accounts written through a separate account manager over the same folder before
                // Program.Initialize are the ones the program finds when it starts.
                var before = new DesktopAccountManager(folder);
                before.Add(new LicensingAccountConfiguration { AccountName = "Licence", Server = server });
                before.Add(new SlackAccountConfiguration { AccountName = "Team" });

                // Dialogs opened during initialization are closed, and their captions are returned
                // for the check below.
                var captions = UiThread.CloseDialogsDuring(() => Program.Initialize(new[] { "/dblocation", folder }));

                Assert.True(Program.LicensingManager.IsFeatureRestricted(null, RestrictedFeature.ProfileManager, false));
                Assert.False(Program.LicensingManager.IsFeatureRestricted(null, RestrictedFeature.GmailReclassification, false));
                // A restricted chat service can't be added either: the same dialog, nothing added.
                captions.AddRange(UiThread.CloseDialogsDuring(() => Assert.Null(Program.AccountManager.Add(new SlackAccountConfiguration()))));
                var jabber = Program.AccountManager.Add(new JabberAccountConfiguration { AccountName = "Chat", Host = "chat.example.org" });
                jabber.Online = true;

                // Two identical captions are expected: one from starting with the restricted
                // account, and one from the refused Add.
                Assert.Equal(new[] { Licensing_base.zaltaVikTaskDialogFeatureRestrictedTitle, Licensing_base.zaltaVikTaskDialogFeatureRestrictedTitle }, captions);
                // Single proves the refused Add created no second account of that kind.
                Assert.False(Assert.Single(Program.AccountManager.Accounts.OfType<SlackAccount>()).Online);
                Assert.True(jabber.Online);
            });
        }
    }
}
