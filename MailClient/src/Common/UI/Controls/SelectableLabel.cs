using System;
using System.Windows.Forms;

namespace MailClient.Common.UI.Controls
{
    /// <summary>
    /// Text shown like a label that the user can still select and copy: a read-only text box
    /// without a border, on its parent's background.
    /// </summary>
    public class SelectableLabel : TextBox
    {
        public SelectableLabel()
        {
            ReadOnly = true;
            BorderStyle = BorderStyle.None;
            TabStop = false;
        }

        protected override void OnParentBackColorChanged(EventArgs e)
        {
            base.OnParentBackColorChanged(e);
            if (Parent != null)
                BackColor = Parent.BackColor;
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (Parent != null)
                BackColor = Parent.BackColor;
        }
    }
}
