/*
 * Builds one checklist from several loaders and writes the choices back when the dialog closes
 * with OK. The entries list holds each row's loader and item in the same order as the checklist,
 * so row i of the checklist is entry i of the list. That index match is what lets OnFormClosed
 * find the item to move.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MailClient.Common.UI.Controls.ControlToolStrip;
using ToolStripItem = MailClient.Common.UI.Controls.ControlToolStrip.ToolStripItem;

namespace MailClient.UI.Forms
{
    /// <summary>
    /// Lets the user choose which buttons of tool strips are on them: one list of the buttons of
    /// every strip the loaders keep (not those of their ignored groups), ticked when on the strip.
    /// OK puts the ticked ones on their strips, takes the others off (to the loader's
    /// HiddenItemPosition) and has the loaders keep the layout.
    /// </summary>
    public class FormEditToolStripItems : BorderlessBaseForm
    {
        private readonly CheckedListBox list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };
        private readonly List<(ToolStripItemsLoader Loader, ToolStripItem Item)> entries = new List<(ToolStripItemsLoader, ToolStripItem)>();
        private readonly ToolStripItemsLoader[] loaders;

        public FormEditToolStripItems(ToolStripItemsLoader[] loaders)
        {
            // A null array becomes empty, giving an empty list and a close that saves nothing.
            this.loaders = loaders ?? Array.Empty<ToolStripItemsLoader>();
            Text = Resources.UI.Forms.CustomizeToolbar;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(300, 360);
            Padding = new Padding(8);
            var ok = new Button { Text = Resources.UI.Forms.Ok, DialogResult = DialogResult.OK, AutoSize = true };
            var cancel = new Button { Text = Resources.UI.Forms.Cancel, DialogResult = DialogResult.Cancel, AutoSize = true };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(list);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;

            foreach (var loader in this.loaders.Where(l => l.ToolStrip != null))
            {
                foreach (var item in loader.ToolStrip.GetGroupedItems())
                {
                    // Separators, ignored items and items whose visibility is Disabled or Never
                    // get no row, so this form never moves them.
                    if (item is ControlToolStripSeparator || loader.IsIgnored(item) || item.Visibility == ToolStripItemVisibility.Disabled || item.Visibility == ToolStripItemVisibility.Never)
                        continue;
                    entries.Add((loader, item));
                    // An item counts as on the strip unless its position is None or the loader's
                    // hidden position, and the same test is repeated on close.
                    list.Items.Add(item.DisplayText, item.Position != ToolStripItemPosition.None && item.Position != loader.HiddenItemPosition);
                }
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // Cancel, or any other result, leaves every position and every saved layout as it was.
            if (DialogResult != DialogResult.OK)
                return;
            for (int i = 0; i < entries.Count; i++)
            {
                var (loader, item) = entries[i];
                bool onStrip = item.Position != ToolStripItemPosition.None && item.Position != loader.HiddenItemPosition;
                bool ticked = list.GetItemChecked(i);
                // Only rows whose tick differs from the item's current state are moved. A newly
                // ticked item goes to Left rather than back to where it was, and a cleared one
                // goes to the loader's hidden position.
                if (ticked && !onStrip)
                    item.Position = ToolStripItemPosition.Left;
                else if (!ticked && onStrip)
                    item.Position = loader.HiddenItemPosition;
            }
            // Every loader saves, including those whose strip was null or whose items didn't
            // change.
            foreach (var loader in loaders)
                loader.Save();
        }
    }
}
