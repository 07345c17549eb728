using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using MailClient.Common.UI.Controls;
using MailClient.Common.UI.Controls.ControlToolStrip;
using MailClient.UI.Controls.Chat;
using MailClient.UI.Controls.Emoticons;

namespace MailClient.UI.Controls.ToolStripButtons
{
    /// <summary>
    /// The editor's emoticon button: its menu offers the emoticons (EmoticonSelected) and, below
    /// them, the picker of GIFs and stickers (ItemSelected).
    /// </summary>
    public class ControlToolStripButtonEmoticons : ControlToolStripButton
    {
        private readonly List<System.Windows.Forms.ToolStripItem> customEmojiItems = new List<System.Windows.Forms.ToolStripItem>();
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
            DropDownOpening += (sender, e) =>
            {
                showEmoticonsOfVersion();
                addCustomEmojis();
                addEmoticonTabs();
            };
        }

        /// <summary>The account's own emoji (name to picture): with Enabled, the menu offers them too, each going in as ":name:".</summary>
        public CustomEmojiList CustomEmojis { get; } = new CustomEmojiList(new Dictionary<string, string>());

        /// <summary>The newest version of the Emoji standard whose emoji the menu offers; null for all.</summary>
        public double? MaxEmojiVersion { get; set; }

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

        /// <summary>Only the emoticons whose emoji is of MaxEmojiVersion or older are offered.</summary>
        private void showEmoticonsOfVersion()
        {
            foreach (System.Windows.Forms.ToolStripItem item in DropDownItems)
            {
                if (item.Tag is Emoticons.Emoticons.Emoticon emoticon)
                    item.Visible = MaxEmojiVersion == null || emoticon.EmojiVersion <= MaxEmojiVersion.Value;
            }
        }

        /// <summary>The custom emoji, after the emoticons, as the list is when the menu opens.</summary>
        private void addCustomEmojis()
        {
            foreach (var item in customEmojiItems)
            {
                DropDownItems.Remove(item);
                item.Dispose();
            }
            customEmojiItems.Clear();
            if (!CustomEmojis.Enabled || CustomEmojis.List == null || CustomEmojis.List.Count == 0)
                return;
            int index = Emoticons.Emoticons.All.Count;
            customEmojiItems.Add(new ToolStripSeparator());
            foreach (var name in CustomEmojis.List.Keys.OrderBy(n => n, StringComparer.OrdinalIgnoreCase))
            {
                string text = ":" + name + ":";
                var item = new ToolStripMenuItemEx(text) { ToolTipText = CustomEmojis.List[name] };
                item.Click += (sender, e) => ItemSelected?.Invoke(this, new ItemSelectedEventArgs(ItemKind.Text, text, HtmlConversion.HtmlConversion.HtmlEscape(text)));
                customEmojiItems.Add(item);
            }
            foreach (var item in customEmojiItems)
                DropDownItems.Insert(index++, item);
        }

        /// <summary>The GIF and sticker picker goes under the emoticons when the menu first opens.</summary>
        private void addEmoticonTabs()
        {
            if (emoticonTabs != null)
                return;
            // The minimum size keeps the picker whole where a drop-down sizes its controls by their preferred size (Mono's).
            emoticonTabs = new ControlEmoticonTabs { Size = new Size(360, 300), MinimumSize = new Size(360, 300) };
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
