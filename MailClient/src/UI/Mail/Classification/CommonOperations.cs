using System.Linq;
using MailClient.Licensing.Restrictions;
using MailClient.Storage.Application;

namespace MailClient.UI.Mail.Classification
{
    public static class CommonOperations
    {
        /// <summary>
        /// True when mail is classified: this build has the classification feature and the
        /// licence in force does not disable it.
        /// </summary>
        public static bool AreMailClassificationsEnabled(Folder folder)
        {
            var restrictions = Program.LicensingManager?.Source?.Restrictions;
            return BrandingUtils.Features.HasFlag(ApplicationFeatures.Classification)
                && !(restrictions?.OfType<ClassificationRestriction>().Any(r => r.ClassificationDisabled) ?? false);
        }
    }
}
