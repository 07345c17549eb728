using System.Collections.Generic;
using System.Linq;
using MailClient.Accounts;
using MailClient.Contact;
using MailClient.Storage.Application;
using MailClient.Storage.Application.IM;

namespace MailClient.UI.Forms
{
    /// <summary>The chat transcripts the reading pane shows for a chat account's contacts folder.</summary>
    public partial class formMain
    {
        /// <summary>The history of each contact of the folder that has one (name, messages oldest first), the latest conversation first.</summary>
        private static List<(string name, IEnumerable<ICommunicationItem> messages)> GetTranscripts(Folder folder)
        {
            var history = new IMHistory((IIMAccount)folder.Account);
            return folder.ContactItems.ToList()
                .Where(c => c.PrimaryIM != null)
                .Select(c => (name: c.Caption, messages: (IEnumerable<ICommunicationItem>)history.GetMessages(c.PrimaryIM.Uin)))
                .Where(t => t.messages.Any())
                .OrderByDescending(t => t.messages.Last().Date)
                .ToList();
        }
    }
}
