using MailClient.Common.UI.Controls.ControlToolStrip;
#nullable enable

namespace MailClient.UI.Controls.Chat
{
    /// <summary>
    /// Represents standardized message send button.
    /// </summary>
    public class ControlToolStripButtonSendMessage : ControlToolStripButton
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ControlToolStripButtonSendMessage" /> class.
        /// </summary>
        public ControlToolStripButtonSendMessage()
        {
            // Every send button gets the Send image set here, so toolbars need no per-instance
            // image setup.
            this.ImageList = MultiResImageResources.Send;
        }
    }
}
