using System;
using MailClient.Common.UI;
using MailClient.Storage.Views;

namespace MailClient.UI.Controls.ControlMessageDetail
{
    public partial class ControlMessageDetail
    {
        /// <summary>Queues the delegate to the pane's thread without waiting for it.</summary>
        void IUIDispatcher.Dispatch(Delegate methodDelegate, params object[] parameters) => Marshalling.SafeBeginInvoke(this, () => methodDelegate.DynamicInvoke(parameters));

        bool IUIDispatcher.CheckAccess() => !Marshalling.SafeInvokeRequired(this);
    }
}
