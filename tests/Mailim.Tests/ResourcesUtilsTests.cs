/*
 * Checks that a resource name counts as localized under an English culture but not under German.
 * The shared CultureChanger is restored in a finally block, so a failed assertion does not leave
 * later tests under another culture.
 */
using System.Globalization;
using MailClient.Resources.UI;
using MailClient.Utils;
using Xunit;

namespace MailClient.Tests
{
    public class ResourcesUtilsTests
    {
        [Fact]
        public void EnglishCountsAsLocalizedAndAnotherLanguageOnlyWithItsOwnText()
        {
            var previous = CultureChanger.Instance.CurrentCulture;
            try
            {
                CultureChanger.Instance.CurrentCulture = CultureInfo.GetCultureInfo("en-GB");
                Assert.True(ResourcesUtils.IsResourceLocalized(Forms.ResourceManager, "Close"));
                CultureChanger.Instance.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
                Assert.False(ResourcesUtils.IsResourceLocalized(Forms.ResourceManager, "Close"));
            }
            finally
            {
                CultureChanger.Instance.CurrentCulture = previous;
            }
        }
    }
}
