/*
 * Checks that a value written under a backslash-separated subkey survives NSUserDefaults being
 * saved and reset, that a missing name returns the caller's default, and that removing the subkey
 * drops both the subkey and its values across a later reset.
 */
using Foundation;
using MailClient.Utils;
using Xunit;

namespace MailClient.Tests
{
    public class RegistrySettingsTests
    {
        /// <summary>
        /// xUnit makes a new instance for every test, so this runs before each one.
        /// </summary>
        public RegistrySettingsTests()
        {
            TestFolders.Use();
        }

        [Fact]
        public void AValueUnderASubkeyOutlivesARestartUntilItsSubkeyIsRemoved()
        {
            RegistrySettings.SetValue("Path", "x", "Profiles\\A");
            // Saves the defaults to their file and forgets them, as a restart of the program does.
            NSUserDefaults.ResetStandardUserDefaults();

            Assert.Equal("x", RegistrySettings.GetValue("Path", "", "Profiles\\A"));
            Assert.Equal("none", RegistrySettings.GetValue("Missing", "none", "Profiles\\A"));
            Assert.Contains("A", RegistrySettings.GetSubkeys("Profiles"));

            RegistrySettings.RemoveSubkey("Profiles\\A");
            NSUserDefaults.ResetStandardUserDefaults();

            Assert.DoesNotContain("A", RegistrySettings.GetSubkeys("Profiles"));
            Assert.Equal("", RegistrySettings.GetValue("Path", "", "Profiles\\A"));
        }
    }
}
