/*
 * Tests ProfileManager's stored profile list and how it launches a separate program instance on a
 * profile's folder. xUnit builds a new class instance for every test, so TestFolders.Use runs
 * before each one.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using MailClient.Accounts;
using MailClient.Utils;
using Xunit;

namespace MailClient.Tests
{
    public class ProfileManagerTests
    {
        public ProfileManagerTests()
        {
            TestFolders.Use();
        }

        [Fact]
        public void TheDefaultProfileIsListedWhenNoneIsStoredAndAddedProfilesAreStoredByName()
        {
            var manager = ProfileManager.Instance;
            // With nothing stored, the list must hold exactly one entry; Assert.Single fails on
            // zero or several.
            var defaultProfile = Assert.Single(manager.Profiles);
            Assert.Equal("Default profile", defaultProfile.Name);
            Assert.Equal(Path.Combine(TestFolders.Root, "data", "Mailim"), defaultProfile.Path);

            var work = manager.Add("Work", "/tmp/work");
            Assert.Equal("/tmp/work", RegistrySettings.GetValue("Path", "", "Profiles\\Work"));

            manager.Remove(work);
            // Removing Work deletes only its subkey, and by this point the default profile is
            // expected to be stored as well.
            Assert.Equal(new[] { "Default profile" }, RegistrySettings.GetSubkeys("Profiles"));
        }

        [Fact]
        public void ALaunchedProfileRunsTheProgramOnItsFolder()
        {
            // Quotes and spaces must reach the new instance unchanged.
            string folder = Path.Combine(TestFolders.Root, "it's a \"profile\"");
            string settingsFile = Path.Combine(folder, "settings.json");
            ProfileManager.LaunchProfile(new ProfileManager.StartupProfile("Launched", folder));
            try
            {
                var waited = Stopwatch.StartNew();
                // Polls every 100 ms for up to a minute; if the file never appears, the read below
                // throws, and the finally block still runs.
                while (!File.Exists(settingsFile) && waited.Elapsed < TimeSpan.FromSeconds(60))
                    Thread.Sleep(100);
                Assert.Contains("ApplicationGUID", File.ReadAllText(settingsFile));
            }
            finally
            {
                // Ends only the instance started here: the process whose arguments name the folder.
                foreach (string dir in Directory.GetDirectories("/proc"))
                {
                    // Relies on Linux's /proc, where cmdline holds the arguments separated by NUL
                    // characters; matching the folder as one whole argument shows that its quotes
                    // and spaces arrived intact.
                    if (int.TryParse(Path.GetFileName(dir), out int pid)
                        && File.Exists(Path.Combine(dir, "cmdline"))
                        && File.ReadAllText(Path.Combine(dir, "cmdline")).Split('\0').Contains(folder))
                    {
                        using (var process = Process.GetProcessById(pid))
                        {
                            process.Kill();
                            process.WaitForExit(10000);
                        }
                    }
                }
            }
        }
    }
}
