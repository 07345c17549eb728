/*
 * Defines the event argument types the HTML editor raises for emoticon insertion, spell-check
 * suggestions, adding a word to the dictionary and opening a toolbar item's context menu, along
 * with small helpers for text color, button visibility and the translate menu item. Each argument
 * type sets its defaults in the constructor or initializer, and the settable properties let a
 * subscriber overwrite them.
 */
using ComponentFactory.Krypton.Toolkit;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls;
using MailClient.Common.UI.Controls.ControlToolStrip;
using MailClient.Emoticons;
using MailClient.HtmlConversion;
using MailClient.SpellChecker;
using Microsoft.Win32;
using System;
using System.Drawing;
using System.Windows.Forms;
using MailClient.Extensions;
using ImageList = MailClient.Common.UI.ImageList;
using ToolStripItem = MailClient.Common.UI.Controls.ControlToolStrip.ToolStripItem;

namespace MailClient.UI.Controls;

public partial class ControlHtmlEditor : UserControl, IRoundedCornersControl, IInputControl
{
    public class EmoticonInsertEventArgs : EventArgs
    {
        private string insertText = string.Empty;

        /// <summary>
        /// The emoticon that was picked; it is fixed at construction and exposed read-only.
        /// </summary>
        private Emoticons.Emoticons.Emoticon emoticon;

        public string InsertText
        {
            get
            {
                return insertText;
            }
            set
            {
                insertText = value;
            }
        }

        public Emoticons.Emoticons.Emoticon Emoticon => emoticon;

        public EmoticonInsertEventArgs(Emoticons.Emoticons.Emoticon emoticon)
        {
            this.emoticon = emoticon;
            // The default insert text is the HTML-escaped first string form of the emoticon, so
            // StringRepresentations must hold at least one entry or this indexer throws.
            insertText = HtmlConversion.HtmlConversion.HtmlEscape(emoticon.StringRepresentations[0]);
        }
    }

    public class HtmlControlSuggestionsCheckEventArgs : EventArgs
    {
        /// <summary>
        /// Starts as an empty array rather than null, so reading it before any handler runs still
        /// gives something to enumerate.
        /// </summary>
        private string[] suggestions = Array.Empty<string>();

        private bool wordInDictionary;

        public readonly string Word;

        public string[] Suggestions
        {
            get
            {
                return suggestions;
            }
            set
            {
                suggestions = value;
            }
        }

        public bool WordInDictionary
        {
            get
            {
                return wordInDictionary;
            }
            set
            {
                wordInDictionary = value;
            }
        }

        public bool IsCustomWord { get; set; }

        public HtmlControlSuggestionsCheckEventArgs(string word)
        {
            Word = word;
        }
    }

    public class HtmlControlAddToDictionaryEventArgs : EventArgs
    {
        public readonly string Word;

        public HtmlControlAddToDictionaryEventArgs(string word)
        {
            Word = word;
        }
    }

    public class ToolBarEditContextMenuOpeningEventArgs : EventArgs
    {
        /// <summary>
        /// Defaults to true, so the remove button stays enabled unless a handler sets this to
        /// false.
        /// </summary>
        public bool RemoveButtonEnabled { get; set; } = true;

        public ToolStripItem ToolStripItem { get; }

        public ToolBarEditContextMenuOpeningEventArgs(ToolStripItem item)
        {
            ToolStripItem = item;
        }
    }

    private void ChangeTextColor(Color textClr, Color backClr)
    {
        // BeginInvoke queues the dialog on the control's message loop, so it opens after the
        // current handler returns. The dialog starts at textClr, and the browser's font color
        // changes only if the user confirms with OK.
        BeginInvoke((MethodInvoker)delegate
        {
            Color color = textClr;
            if (CommonUIUtils.ShowColorDialog(this, ref color) == DialogResult.OK)
            {
                htmlEditorBrowser.SetFontColor(color);
            }
        });
    }

    internal static void ChangeVisible(ControlToolStripButton stripButton, bool visible)
    {
        // A false value maps to ToolStripItemVisibility.None.
        stripButton.Visibility = (visible ? ToolStripItemVisibility.Visible : ToolStripItemVisibility.None);
    }

    private void UpdateTranslateMenuItem(string text)
    {
        // Null, empty or whitespace-only text disables the translate item.
        menuItem_Context_Translate.Enabled = !StringExtensions.IsNullOrEmptyOrWhitespace(text);
    }
}
