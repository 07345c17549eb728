using System.IO;
using System.Text;

namespace MailClient.UI.Controls.ControlMessageDetail;

/// <summary>
/// What the reading pane asks of the handler of a kind of message: the HTML and script of the
/// message's header, and what an action link of the page (info:, action:) does.
/// </summary>
public interface IMessageBehaviorHandler
{
    void WriteMessageHeader(MessageDisplayInfo info, string messageId, TextWriter htmlWriter, StringBuilder javaScriptBuilder);

    void PerformAction(MessageDisplayInfo info, string action, string messageId);
}
