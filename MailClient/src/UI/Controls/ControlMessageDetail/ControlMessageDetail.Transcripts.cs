using System.Collections.Generic;
using System.Linq;
using MailClient.Storage.Application;

namespace MailClient.UI.Controls.ControlMessageDetail
{
    /// <summary>Chat transcripts in the reading pane: each chat's messages shown as a mail (IMMessageDisplayInfo).</summary>
    public partial class ControlMessageDetail
    {
        private List<IMMessageDisplayInfo> currentTranscripts = new List<IMMessageDisplayInfo>();

        /// <summary>Shows the chats' transcripts one under the other, each as a mail: the name of the other side and the chat's messages, oldest first (none may be empty).</summary>
        public void Refresh(IEnumerable<(string name, IEnumerable<ICommunicationItem> messages)> transcripts)
        {
            currentMail = null;
            currentConversation = null;
            showAllMessages = false;
            currentTranscripts = transcripts.Select(t => new IMMessageDisplayInfo(this, t.name, t.messages.ToList())).ToList();
            refresh(true);
        }

        /// <summary>A shown message's id in the page: a transcript's place among the transcripts, a mail's own id.</summary>
        private string GetInfoId(MessageDisplayInfo info) => info is IMMessageDisplayInfo transcript ? "chat" + currentTranscripts.IndexOf(transcript) : GetMailId(info.Mail);

        /// <summary>The handler of the message's kind: its header and its action links.</summary>
        private IMessageBehaviorHandler GetHandler(MessageDisplayInfo info) => info is IMMessageDisplayInfo ? imBehaviorHandler : mailBehaviorHandler;
    }
}
