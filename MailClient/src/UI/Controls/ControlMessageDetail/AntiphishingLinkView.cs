using System;
using System.Drawing;
using System.Windows.Forms;

namespace MailClient.UI.Controls.ControlMessageDetail;

/// <summary>
/// Where a link of a mail really goes, shown under the link while the pointer is over it, so a
/// text pretending to be another address can be seen through.
/// </summary>
public class AntiphishingLinkView : IDisposable
{
    private readonly ToolTip toolTip = new ToolTip { UseAnimation = false, UseFading = false };
    private Control shownOn;

    /// <summary>The address shown; null when hidden.</summary>
    public string Url { get; private set; }

    public void Show(Control control, string url, Rectangle linkRect)
    {
        Hide();
        Url = url;
        shownOn = control;
        if (control.IsHandleCreated)
            toolTip.Show(url, control, linkRect.Left, linkRect.Bottom + 2);
    }

    public void Hide()
    {
        if (shownOn != null && shownOn.IsHandleCreated)
            toolTip.Hide(shownOn);
        shownOn = null;
        Url = null;
    }

    public void Dispose()
    {
        toolTip.Dispose();
    }
}
