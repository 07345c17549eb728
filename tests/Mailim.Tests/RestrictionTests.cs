/*
 * Tests the licensing restrictions. A MailRestriction registered on an account manager checks an
 * IMAP account's host against a regular expression when the account goes online: a host outside
 * the pattern stays offline and shows the restriction message, while an invalid pattern throws at
 * that moment. Restriction JSON whose type name is unknown is read into UnknownRestriction and
 * written back unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Windows.Forms;
using MailClient.Accounts;
using MailClient.Common.UI;
using MailClient.Json;
using MailClient.Licensing.Restrictions;
using MailClient.Protocols.Imap;
using MailClient.Resources;
using Xunit;

namespace MailClient.Tests
{
    public class RestrictionTests
    {
        /// <summary>
        /// The account's name and its host are the same string.
        /// </summary>
        private static IAccount AddImap(AccountManager manager, string host) =>
            manager.Add(new ImapAccountConfiguration { AccountName = host, Host = host });

        [Fact]
        public void MailAccountOffTheAllowedHostsIsRefusedWithTheRestrictionMessageAndOneOnThemGoesOnline()
        {
            UiThread.Run(() =>
            {
                // The invoke form is made only when no earlier test on this thread has made it.
                if (Marshalling.InvokeForm == null)
                    Marshalling.CreateInvokeForm();
                // A new folder for every run keeps accounts from earlier runs out of the manager.
                var folder = Path.Combine(Path.GetTempPath(), "mailim-restriction-" + Guid.NewGuid());
                var manager = new DesktopAccountManager(folder);
                // The pattern is anchored at the end, so only hosts ending in that domain pass.
                // The first host below fails it and the second passes.
                new MailRestriction(@"\.example\.org$").Register(manager);
                var refused = AddImap(manager, "imap.other.net");
                // CloseDialogsDuring closes whatever dialog comes up while the account is switched
                // online and returns the captions, so the refusal message does not block the test.
                var captions = UiThread.CloseDialogsDuring(() => refused.Online = true);
                var allowed = AddImap(manager, "imap.example.org");
                allowed.Online = true;

                Assert.False(refused.Online);
                Assert.Contains(Accounts_base.MailRestriction, captions);
                Assert.True(allowed.Online);
                Directory.Delete(folder, true);
            });
        }

        [Fact]
        public void AnInvalidHostPatternFailsWhenAnAccountGoesOnline()
        {
            var folder = Path.Combine(Path.GetTempPath(), "mailim-restriction-" + Guid.NewGuid());
            var manager = new DesktopAccountManager(folder);
            // "(" does not parse as a regular expression. Registration still succeeds; the
            // ArgumentException comes only when an account goes online, and that account stays
            // offline.
            new MailRestriction("(").Register(manager);
            var account = AddImap(manager, "imap.example.org");

            Assert.Throws<ArgumentException>(() => account.Online = true);
            Assert.False(account.Online);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void RestrictionsOfAnUnknownTypeAreKeptAndWrittenBackUnchanged()
        {
            // The converter selects the type from "$type". A name it cannot map becomes the second
            // type argument, UnknownRestriction.
            var options = new JsonSerializerOptions { Converters = { new TypeNameJsonConverter<Restriction, UnknownRestriction>() } };
            const string unknown = "{\"$type\":\"FutureRestriction\",\"Limit\":5,\"Hosts\":[\"a\",\"b\"],\"Source\":2}";
            var features = JsonSerializer.Serialize<Restriction>(new FeatureRestriction { Notes = string.Empty }, options);

            // The unknown entry comes first, so the list keeps its order around it.
            var restrictions = JsonSerializer.Deserialize<List<Restriction>>("[" + unknown + "," + features + "]", options);

            var kept = Assert.IsType<UnknownRestriction>(restrictions[0]);
            Assert.Equal("FutureRestriction", kept.OriginalTypeName);
            // Written back, the kept entry gives exactly the input text, including the property
            // order and nested array.
            Assert.Equal(unknown, JsonSerializer.Serialize(restrictions[0], options));
            Assert.Equal(FeatureRestriction.RestrictedFeature.Notes, Assert.IsType<FeatureRestriction>(restrictions[1]).AllRestrictedFeatures);
        }
    }
}
