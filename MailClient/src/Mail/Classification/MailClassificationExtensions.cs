/*
 * Gives each mail class the English label lists show; every value other than newsletter, social
 * and notification, None included, yields an empty string.
 */
namespace MailClient.Mail.Classification
{
    public static class MailClassificationExtensions
    {
        /// <summary>The class as the lists show it; empty for None.</summary>
        public static string GetDisplayName(this MailClassification classification)
        {
            switch (classification)
            {
                case MailClassification.Newsletter:
                    return "Newsletter";
                case MailClassification.Social:
                    return "Social";
                case MailClassification.Notification:
                    return "Notification";
                default:
                    return string.Empty;
            }
        }
    }
}
