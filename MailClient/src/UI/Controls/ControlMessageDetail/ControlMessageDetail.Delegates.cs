/*
 * Declares the message detail control's HTML/plain-text format choice and two delegate signatures:
 * one takes a collection of mail addresses, the other returns a sequence of script strings.
 */
using System.Collections.Generic;
using MailClient.Common.UI.Controls;
using MailClient.Mail;
using MailClient.UI.Categories;

namespace MailClient.UI.Controls.ControlMessageDetail;

public partial class ControlMessageDetail : AutomationViewUserControl, Storage.Views.IUIDispatcher, ICategoryGroupEditable
{
    public enum MessageFormatType
    {
        HTML,
        PlainText
    }

    #region UI Thread Marshalling

    private delegate void PerformAllMailAddressesDelegate(ICollection<MailAddress> addresses);

    #endregion

    protected delegate IEnumerable<string> ScriptActionDelegate();
}
