/*
 * Tests BrandingUtils in two ways: how it fills a URL's params placeholder with user details, and
 * how the splash colors follow GTK_THEME. The first test starts the program on the UI thread with
 * a fresh data folder, so the only account at first is the default local one.
 */
using System;
using System.Drawing;
using System.IO;
using MailClient.Common.UI;
using MailClient.Protocols.Imap;
using MailClient.UI.Themes;
using Xunit;

namespace MailClient.Tests
{
    public class BrandingUtilsTests
    {
        [Fact]
        public void UserQueryParametersComeFromTheSettingsAndTheDefaultAccountUnlessItIsTheFallback()
        {
            // A new folder on every run, so no accounts or settings from an earlier run are found.
            var folder = Path.Combine(TestFolders.Root, "branding-" + Guid.NewGuid());
            UiThread.Run(() =>
            {
                // The invoke form is created only when no earlier test has made it.
                if (Marshalling.InvokeForm == null)
                    Marshalling.CreateInvokeForm();
                Program.Initialize(new[] { "/dblocation", folder });
                var local = Program.AccountManager.DefaultLocalAccount.MailConfiguration.EmailAddress;
                local.Address = "me@example.org";
                local.Name = "Me Myself";

                // While only the local account exists, its address and name are not sent: email
                // and fullname stay empty, as the first assertion checks.
                var alone = BrandingUtils.AppendUserQueryParamsToUrl("https://x.example/a?params=to-be-filled");
                Program.AccountManager.Add(new ImapAccountConfiguration { AccountName = "Work", Host = "imap.example.org" });
                // Once a mail account exists, the local account's address and name are sent
                // percent-encoded, with @ as %40 and a space as %20.
                var withMailAccount = BrandingUtils.AppendUserQueryParamsToUrl("https://x.example/a?params=to-be-filled");

                Assert.Contains("&hwguid=" + Program.Settings.ApplicationGUID + "&email=&fullname=&", alone);
                // The placeholder params=to-be-filled is replaced where it stands, so the query
                // now begins with lang.
                Assert.StartsWith("https://x.example/a?lang=", withMailAccount);
                Assert.Contains("&email=me%40example.org&fullname=Me%20Myself&region=", withMailAccount);
                // A URL without the placeholder comes back unchanged.
                Assert.Equal("https://x.example/b", BrandingUtils.AppendUserQueryParamsToUrl("https://x.example/b"));
            });
        }

        [Fact]
        public void TheSplashThemeFollowsTheSystemDarkMode()
        {
            TestFolders.Use();
            // GTK_THEME belongs to the whole process, so its old value is restored in finally for
            // the tests that follow.
            var previous = Environment.GetEnvironmentVariable("GTK_THEME");
            try
            {
                // The :dark suffix is what picks the dark theme and its near-black splash
                // background; plain Adwaita below picks the light one.
                Environment.SetEnvironmentVariable("GTK_THEME", "Adwaita:dark");
                Assert.Same(RalroVanDarkColorTheme.Instance, BrandingUtils.GetDefaultColorTheme());
                Assert.Equal(Color.FromArgb(19, 19, 19), BrandingUtils.SplashScreenBackground);
                Assert.Equal(Color.White, BrandingUtils.SplashScreenForeground);

                Environment.SetEnvironmentVariable("GTK_THEME", "Adwaita");
                Assert.Same(RalroVanLightColorTheme.Instance, BrandingUtils.GetDefaultColorTheme());
                Assert.Equal(Color.White, BrandingUtils.SplashScreenBackground);
                Assert.Equal(RalroVanLightColorTheme.Instance.FormForeground, BrandingUtils.SplashScreenForeground);
            }
            finally
            {
                Environment.SetEnvironmentVariable("GTK_THEME", previous);
            }
        }
    }
}
