/*
 * Runs the paste-options button: assigning AvailableFormats clears and rebuilds its drop-down menu
 * with one item per offered flag. Each item raises FormatSelected with its form when clicked. When
 * the Options flag is present, a set-default item is added that raises SettingDefaultOptionNeeded.
 * Clicking the button toggles the menu open or closed.
 */
using System;
using System.Windows.Forms;
using HtmlEditorControl;
using MailClient.Common.UI.Controls;
using MailClient.Common.UI.Controls.ControlToolStrip;
using MailClient.Resources.UI;

namespace MailClient.UI.Controls.ToolStripButtons
{
    /// <summary>
    /// The button shown by a paste: its menu offers the forms the clipboard's content can be pasted
    /// in again (AvailableFormats) and the setting of the default form.
    /// </summary>
    public class ControlToolStripButtonPasteOptions : ControlToolStripButton
    {
        /// <summary>The form picked.</summary>
        public class FormatSelectedEventArgs : EventArgs
        {
            public FormatSelectedEventArgs(PasteFormat format)
            {
                Format = format;
            }

            public PasteFormat Format { get; }
        }

        private PasteFormat availableFormats;

        /// <summary>The forms offered; setting it makes the menu.</summary>
        public PasteFormat AvailableFormats
        {
            get => availableFormats;
            set
            {
                availableFormats = value;
                // Clearing first means that assigning the same flags again replaces the items
                // rather than adding duplicates, and a value with none of the flags leaves the
                // menu empty.
                DropDownItems.Clear();
                // The flag tested and the form sent differ here: an Html offer sends Rtf, and a
                // Text offer below sends PlainText. Handlers therefore get Rtf or PlainText from
                // these items, never Html or Text.
                if (value.HasFlag(PasteFormat.Html))
                    addItem(HtmlEditorDialogs.PasteKeepFormatting, PasteFormat.Rtf);
                if (value.HasFlag(PasteFormat.Text))
                    addItem(HtmlEditorDialogs.PasteTextOnly, PasteFormat.PlainText);
                if (value.HasFlag(PasteFormat.Image))
                    addItem(HtmlEditorDialogs.PastePicture, PasteFormat.Image);
                if (value.HasFlag(PasteFormat.Options))
                {
                    DropDownItems.Add(new ToolStripSeparator());
                    var setDefault = new ToolStripMenuItemEx(HtmlEditorDialogs.SetDefaultPaste);
                    setDefault.Click += (sender, e) => SettingDefaultOptionNeeded?.Invoke(this, EventArgs.Empty);
                    DropDownItems.Add(setDefault);
                }
            }
        }

        public event EventHandler<FormatSelectedEventArgs> FormatSelected;

        public event EventHandler SettingDefaultOptionNeeded;

        /// <summary>Pastes again in the form.</summary>
        public void SelectFormat(PasteFormat format)
        {
            FormatSelected?.Invoke(this, new FormatSelectedEventArgs(format));
        }

        /// <summary>A click opens the menu of forms.</summary>
        public override void PerformAction()
        {
            // Toggling lets a second click close a menu that is already open instead of opening it
            // again.
            if (DropDown.Visible)
                DropDown.Close();
            else
                ShowDropDown();
        }

        protected override void OnClick(EventArgs e)
        {
            PerformAction();
        }

        private void addItem(string text, PasteFormat format)
        {
            var item = new ToolStripMenuItemEx(text) { Tag = format };
            item.Click += (sender, e) => SelectFormat(format);
            DropDownItems.Add(item);
        }
    }
}
