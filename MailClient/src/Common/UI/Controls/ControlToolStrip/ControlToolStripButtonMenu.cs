using System;

namespace MailClient.Common.UI.Controls.ControlToolStrip
{
    /// <summary>The menu button of a window's tool strip: a click anywhere on it opens its drop-down items (the window's menu).</summary>
    public class ControlToolStripButtonMenu : ControlToolStripButton
    {
        protected override void OnClick(EventArgs e)
        {
            ShowDropDown();
        }

        public override void PerformAction()
        {
            ShowDropDown();
        }
    }
}
