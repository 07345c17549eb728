using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MailClient.Mail
{
    public static class MailExtensions
    {
        /// <summary>The message's attachments as the view takes them apart, read in the background.</summary>
        public static Task<IReadOnlyList<Attachment>> LoadAttachmentsAsync(this IMail mail, IMailView view)
        {
            return Task.Run(() => (IReadOnlyList<Attachment>)(view ?? new MailView(mail)).Attachments.ToList());
        }
    }
}
