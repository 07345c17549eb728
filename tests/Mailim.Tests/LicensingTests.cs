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
                new DesktopAccountManager(folder).Add(new LicensingAccountConfiguration { AccountName = "Licence", Server = server });

                Program.Initialize(new[] { "/dblocation", folder });

                Assert.True(Program.LicensingManager.IsFeatureRestricted(null, RestrictedFeature.ProfileManager, false));
                Assert.False(Program.LicensingManager.IsFeatureRestricted(null, RestrictedFeature.GmailReclassification, false));
                var slack = Program.AccountManager.Add(new SlackAccountConfiguration { AccountName = "Team" });
                var captions = UiThread.CloseDialogsDuring(() => slack.Online = true);
                var jabber = Program.AccountManager.Add(new JabberAccountConfiguration { AccountName = "Chat", Host = "chat.example.org" });
                jabber.Online = true;

                Assert.False(slack.Online);
                Assert.Contains(Licensing_base.zaltaVikTaskDialogFeatureRestrictedTitle, captions);
                Assert.True(jabber.Online);
            });
        }
    }
}
