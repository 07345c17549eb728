using System;
using System.Drawing;
using System.Windows.Forms;
using MailClient.Common.UI.Controls;
using MailClient.Common.UI.Controls.ControlToolStrip;
using MailClient.UI.Controls.Emoticons;

namespace MailClient.UI.Controls.ToolStripButtons
{
    /// <summary>
    /// The editor's emoticon button: its menu offers the emoticons (EmoticonSelected) and, below
    /// them, the picker of GIFs and stickers (ItemSelected).
    /// </summary>
    public class ControlToolStripButtonEmoticons : ControlToolStripButton
    {
        private ControlEmoticonTabs emoticonTabs;

        public ControlToolStripButtonEmoticons()
        {
            foreach (var emoticon in Emoticons.Emoticons.All)
            {
                var picked = emoticon;
                var item = new ToolStripMenuItemEx(emoticon.Emoji + "  " + emoticon.StringRepresentations[0]) { Tag = emoticon };
                item.Click += (sender, e) => SelectEmoticon(picked);
                DropDownItems.Add(item);
            }
            DropDownOpening += (sender, e) => addEmoticonTabs();
        }

        /// <summary>Whether the button takes the focus when clicked (so the editor keeps its selection where the focus does not move to the menu).</summary>
        public bool ShouldSetFocus { get; set; }

        public event EventHandler<EmoticonSelectedEventArgs> EmoticonSelected;

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public void SelectEmoticon(Emoticons.Emoticons.Emoticon emoticon)
        {
            EmoticonSelected?.Invoke(this, new EmoticonSelectedEventArgs(emoticon));
        }

        /// <summary>A click opens the menu.</summary>
        public override void PerformAction()
        {
            if (ShouldSetFocus)
                Focus();
            ShowDropDown();
        }

        protected override void OnClick(EventArgs e)
        {
            PerformAction();
        }

        /// <summary>The GIF and sticker picker goes under the emoticons when the menu first opens.</summary>
        private void addEmoticonTabs()
        {
            if (emoticonTabs != null)
                return;
            emoticonTabs = new ControlEmoticonTabs { Size = new Size(360, 300) };
            emoticonTabs.ItemSelected += (sender, e) =>
            {
                DropDown.Close();
                ItemSelected?.Invoke(this, e);
            };
            DropDownItems.Add(new ToolStripSeparator());
            DropDownItems.Add(new ToolStripControlHost(emoticonTabs) { AutoSize = false, Size = emoticonTabs.Size });
        }
    }
}
