using System.Globalization;

namespace MailClient.Common.UI
{
    /// <summary>Texts made from the program's resource strings.</summary>
    public static class ResourceUtils
    {
        /// <summary>
        /// The count put in the form of the text for it: one for 1, twoToFour for 2 to 4, fiveAndMore
        /// for the rest (0 and 5 on). Each form has {0} for the count.
        /// </summary>
        public static string GetLocalizedCountText(int count, string one, string twoToFour, string fiveAndMore)
        {
            string format = count == 1 ? one : count >= 2 && count <= 4 ? twoToFour : fiveAndMore;
            return string.Format(CultureInfo.CurrentCulture, format, count);
        }
    }
}
