using System.Text;

namespace MailClient.Mail
{
    /// <summary>Text encodings by their MIME charset names.</summary>
    public static class CharsetEncoding
    {
        /// <summary>The encoding of the charset; UTF-8 for none or one that isn't known.</summary>
        public static Encoding GetEncoding(string charset)
        {
            if (string.IsNullOrEmpty(charset))
                return Encoding.UTF8;
            try
            {
                return Encoding.GetEncoding(charset.Trim('"'));
            }
            catch (System.ArgumentException)
            {
                return Encoding.UTF8;
            }
        }
    }
}
