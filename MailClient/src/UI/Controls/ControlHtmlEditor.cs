/*
 * Declares part of a WinForms user control that hosts an HTML editing browser along with an
 * editing toolbar, a second button strip and a large right-click menu. Most public properties are
 * thin wrappers. Their setters store a flag and then push it into a toolbar button's Visibility, a
 * menu item's Visible flag, the browser, or the document spell checker, so a host can configure
 * the editor from the designer or from code. Setting RoundedCornerRadius or BorderStyle recomputes
 * padding through setPadding. The spell-check handler setter detaches the old handler's events
 * before it attaches the new one's. The declared events let the hosting form supply emoticons,
 * files, paste data, dictionary changes and suggestions.
 */
using CefGlue.Interfaces;
using HtmlEditorControl;
using HtmlEditorControl.Constants;
using HtmlEditorControl.UserInterface;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls;
using MailClient.Common.UI.Controls.CefWebBrowserEx;
using MailClient.Common.UI.Controls.ControlToolStrip;
using MailClient.Common.UI.Controls.Dialogs;
using MailClient.Common.UI.Controls.ToolStripButtons;
using MailClient.Dictionaries;
using MailClient.UI.Controls.ToolStripButtons;
using MailClient.UI.Controls.ToolStripMenuItems;
using MailClient.UI.Dialogs;
using MailClient.UI.Forms;
using MailClient.UI.Primitives.Controls;
using MailClient.UI.Primitives.Controls.CefWebBrowserEx.Message;
using MailClient.UI.Skins.Tools;
using MailClient.UI.SpellChecker;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace MailClient.UI.Controls
{
    public partial class ControlHtmlEditor : UserControl, IRoundedCornersControl, IInputControl
    {
        private bool onlyCtrlPressed;
        private bool logEnabled;
        private int roundedCornerRadius;
        /// <summary>
        /// Backing field for SpellCheckerHandler. Assign it through the property so the event
        /// subscriptions follow the value.
        /// </summary>
        private SpellCheckerHandler spellCheckerHandler;
        private FormSpellCheck spellCheckForm;
        private bool spellCheckFormClosing;
        private bool updating;
        private bool showInsertPlaceholder;
        private bool nativePaste;

        /// <summary>
        /// Holds designer-created components, as in the standard WinForms designer layout.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Main editing toolbar, exposed as Toolbar. ToolbarVisible reports this strip's Visible
        /// value.
        /// </summary>
        private ControlToolStrip toolStrip_Edit;
        private ControlToolStripButton stripButton_Cut;
        private ControlToolStripButton stripButton_Copy;
        private ControlToolStripButton stripButton_Paste;
        private ControlToolStripButton stripButton_Bold;
        private ControlToolStripButton stripButton_Italic;
        private ControlToolStripButton stripButton_Underline;
        private ControlToolStripButton stripButton_Strikeout;
        private ControlToolStripButton stripButton_Undo;
        private ControlToolStripButton stripButton_Redo;
        private ControlToolStripButton stripButton_Outdent;
        private ControlToolStripButton stripButton_Indent;
        private ControlToolStripButton stripButton_TextAlign;
        private ControlToolStripButton stripButton_InsertLink;
        private ControlToolStripButton stripButton_InsertImage;
        /// <summary>
        /// Browser control that holds the editable HTML document. It is exposed as WebBrowser and
        /// is cast to CefWebBrowserEx to reach its zoom level.
        /// </summary>
        private HtmlEditorBrowser htmlEditorBrowser;
        /// <summary>
        /// Right-click menu of the editing area, exposed through ContextMenu. Its Insert submenu is
        /// exposed separately as InsertMenu.
        /// </summary>
        private ContextMenuStripEx contextMenuStrip;
        private ToolStripMenuItemEx menuItem_Context_NoSuggestions;
        private ToolStripSeparator menuItem_Context_Separator1;
        private ToolStripMenuItemEx menuItem_Context_AddToDictionary;
        private ToolStripMenuItemEx menuItem_Context_RemoveFromDictionary;
        private ToolStripSeparator menuMainSep4;
        private ToolStripMenuItemEx menuItem_Context_Table;
        private ToolStripMenuItemEx menuItem_Context_Table_Properties;
        private ToolStripSeparator menuItem_Context_Separator2;
        private ToolStripMenuItemEx menuItem_Context_Cut;
        private ToolStripMenuItemEx menuItem_Context_Copy;
        private ToolStripMenuItemEx menuItem_Context_Paste;
        private ToolStripMenuItemEx menuItem_Context_PasteAsText;
        private ToolStripMenuItemEx menuItem_Context_PasteAsQuote;
        private ToolStripSeparator menuItem_Context_Separator3;
        private ToolStripMenuItemEx menuItem_Context_UndoTyping;
        private ToolStripMenuItemEx menuItem_Context_RedoTyping;
        private ToolStripSeparator menuItem_Context_Separator4;
        private ToolStripMenuItemEx menuItem_Context_SelectAll;
        private ToolStripSeparator menuMainSep1;
        private ToolStripMenuItemEx menuItem_Context_Format;
        private ToolStripMenuItemEx menuItem_Context_Format_FontDialog;
        private ToolStripMenuItemEx menuItem_Context_Format_FontColor;
        private ToolStripSeparator menuItem_Context_Format_Separator1;
        private ToolStripMenuItemEx menuItem_Context_Format_Normal;
        private ToolStripMenuItemEx menuItem_Context_Format_Bold;
        private ToolStripMenuItemEx menuItem_Context_Format_Italic;
        private ToolStripMenuItemEx menuItem_Context_Format_Underline;
        private ToolStripMenuItemEx menuItem_Context_Format_Superscript;
        private ToolStripMenuItemEx menuItem_Context_Format_Subscript;
        private ToolStripMenuItemEx menuItem_Context_Format_Strikeout;
        private ToolStripSeparator menuItem_Context_Format_Separator2;
        private ToolStripMenuItemEx menuItem_Context_Format_FontIncrease;
        private ToolStripMenuItemEx menuItem_Context_Format_FontDecrease;
        private ToolStripMenuItemEx menuItem_Context_Format_InsertIndent;
        private ToolStripMenuItemEx menuItem_Context_Format_RemoveIndent;
        private ToolStripSeparator menuItem_Context_Format_Separator3;
        private ToolStripMenuItemEx menuItem_Context_Format_OrderedList;
        private ToolStripMenuItemEx menuItem_Context_Format_UnorderedList;
        private ToolStripMenuItemEx menuItem_Context_Justify;
        private ToolStripMenuItemEx menuItem_Context_Justify_Left;
        private ToolStripMenuItemEx menuItem_Context_Justify_Center;
        private ToolStripMenuItemEx menuItem_Context_Justify_Right;
        private ToolStripMenuItemEx menuItem_Context_Justify_BothSides;
        private ToolStripSeparator menuItem_Context_Separator6;
        private ToolStripMenuItemEx menuItem_Context_Insert;
        private ToolStripMenuItemEx menuItem_Context_Insert_DateAndTime;
        private ToolStripMenuItemEx menuItem_Context_Insert_File;
        private ToolStripMenuItemEx menuItem_Context_Insert_Image;
        private ToolStripMenuItemEx menuItem_Context_Insert_ImageAsLink;
        private ToolStripMenuItemEx menuItem_Context_Insert_Link;
        private ToolStripMenuItemEx menuItem_Context_Insert_Text;
        private ToolStripMenuItemEx menuItem_Context_Insert_Html;
        private ToolStripMenuItemEx menuItem_Context_Insert_Table;
        private ToolStripMenuItemEx menuItem_Context_Insert_Symbol;
        private ToolStripMenuItemEx menuItem_Context_Insert_Line;
        private ToolStripMenuItemEx menuItem_Context_Insert_Variable;
        private ToolStripMenuItemEx menuItem_Context_Insert_Placeholder;
        private ToolStripSeparator menuItem_Context_Separator7;
        private ToolStripMenuItemEx menuItem_Context_Zoom;
        private ToolStripMenuItemEx menuItem_Context_ZoomIncrease;
        private ToolStripMenuItemEx menuItem_Context_ZoomDecrease;
        private ToolStripMenuItemEx menuItem_Context_ZoomOriginal;
        private ToolStripMenuItemEx menuItem_Context_EditSource;
        private ToolStripSeparator menuItem_Context_Separator8;
        private ToolStripMenuItemEx menuItem_Context_SpellCheckLanguage;
        private ToolStripMenuItemEx menuItem_Context_UseAutomaticSpellCheck;
        private ToolStripMenuItemEx menuItem_Context_CheckSpelling;
        private ToolStripMenuItemEx menuItem_Context_NextMisspelled;
        private ToolStripMenuItemEx menuItem_Context_MarkAllMisspelled;
        private ToolStripMenuItemEx menuItem_TextAlign_Left;
        private ToolStripMenuItemEx menuItem_TextAlign_Center;
        private ToolStripMenuItemEx menuItem_TextAlign_Right;
        private ToolStripMenuItemEx menuItem_TextAlign_Justify;
        private ControlToolStripButton stripButton_UnorderedList;
        private ControlToolStripButton stripButton_RemoveFormat;
        /// <summary>
        /// Public, unlike the other toolbar items, so outside code can reach the emoticon picker
        /// button directly.
        /// </summary>
        public ControlToolStripButtonEmoticons stripButton_Emoticons;
        private ControlToolStripButtonTableDesigner stripButton_InsertTable;
        private ControlToolStripButton stripButton_InsertSymbol;
        private ControlToolStripButton stripButton_Spellcheck;
        private ControlToolStripButtonFontSelector stripButton_Font;
        private ControlToolStripButton stripButton_OrderedList;
        private ControlToolStripButton stripButton_PaintFormat;
        private ContextMenuStripEx contextMenu_ToolStripCustomize;
        private ToolStripMenuItemEx menuItem_RemoveButton;
        private ToolStripMenuItemEx menuItem_AddButton;
        private ToolStripSeparator menuItem_Separator;
        private ToolStripMenuItemEx menuItem_Customize;
        private ControlToolStripButtonPasteOptions buttonPaste;
        private ControlToolStripButton buttonImageOptions;
        private ToolStripMenuItemEx menuItem_ImageOptions_Small;
        private ToolStripMenuItemEx menuItem_ImageOptions_Medium;
        private ToolStripMenuItemEx menuItem_ImageOptions_Large;
        private ToolStripMenuItemEx menuItem_ImageOptions_Original;
        private ToolStripMenuItemEx menuItem_ImageOptions_Custom;
        private ToolStripSeparator menuItem_ImageOptions_Separator1;
        private ToolStripMenuItemEx menuItem_ImageOptions_Rotate;
        private ToolStripMenuItemEx menuItem_ImageOptions_Rotate_Left;
        private ToolStripMenuItemEx menuItem_ImageOptions_Rotate_Right;
        private ToolStripMenuItemEx menuItem_ImageOptions_Flip;
        private ToolStripMenuItemEx menuItem_ImageOptions_Flip_Vertical;
        private ToolStripMenuItemEx menuItem_ImageOptions_Flip_Horizontal;
        private ToolStripSeparator menuItem_ImageOptions_Separator2;
        private ToolStripMenuItemEx menuItem_ImageOptions_SetDefault;
        private ToolStripMenuItemEx menuItem_Context_Image;
        private ToolStripMenuItemEx toolStripMenuItem_Numbering_Decimal;
        private ToolStripMenuItemEx toolStripMenuItem_Numbering_LowLatin;
        private ToolStripMenuItemEx toolStripMenuItem_Numbering_UpperLatin;
        private ToolStripMenuItemEx toolStripMenuItem_Numbering_LowRoman;
        private ToolStripMenuItemEx toolStripMenuItem_Numbering_UpperRoman;
        private ToolStripMenuItemEx toolStripMenuItem_Bullets_Disc;
        private ToolStripMenuItemEx toolStripMenuItem_Bullets_Circle;
        private ToolStripMenuItemEx toolStripMenuItem_Bullets_Square;
        private ToolStripMenuItemEx discToolStripMenuItem;
        private ToolStripMenuItemEx circleToolStripMenuItem;
        private ToolStripMenuItemEx squareToolStripMenuItem;
        private ToolStripMenuItemEx decimalToolStripMenuItem;
        private ToolStripMenuItemEx lowerLatinToolStripMenuItem;
        private ToolStripMenuItemEx upperLatinToolStripMenuItem;
        private ToolStripMenuItemEx lowerGreekToolStripMenuItem;
        private ToolStripMenuItemEx upperGreekToolStripMenuItem;
        private ControlToolStripButton stripButton_LeftToRight;
        private ControlToolStripButton stripButton_RightToLeft;
        private ToolStripMenuItemEx menuItem_ImageOptions_EditAltText;
        private ToolStripSeparator toolStripSeparator1;
        /// <summary>
        /// Spell checker bound to the document. SpellCheckerActive and SpellChecker both read this
        /// instance, so it must exist before either property is used.
        /// </summary>
        private DocumentSpellChecker documentSpellChecker;
        private ToolStripSeparator menuItem_Context_SeparatorLinks;
        private ToolStripMenuItemEx menuItem_Context_EditLink;
        private ToolStripMenuItemEx menuItem_Context_OpenLink;
        private ToolStripMenuItemEx menuItem_Context_CopyLink;
        private ToolStripMenuItemEx menuItem_Context_RemoveLink;
        private ControlToolStripButton stripButton_Customize;
        private ControlToolStripSeparator stripSeparator_Customize;
        private ToolStripMenuItemEx menuItem_Context_Translate;
        private ToolStripSeparator translateSeparator;
        private TableLayoutPanelEx tableLayoutPanelEx1;
        /// <summary>
        /// Second toolbar strip, exposed as ToolbarButtons. ToolbarVisible shows or hides it
        /// together with toolStrip_Edit.
        /// </summary>
        private ControlToolStrip toolStrip_buttons;
        private ToolStripFontColor menuItem_Table_Shading;
        private ToolStripMenuItemEx menuItem_Table_Align;
        private ToolStripMenuItemEx menuItem_Table_Border;
        private ToolStripMenuItemEx menuItem_Table_Insert;
        private ToolStripMenuItemEx menuItem_Table_Insert_ColumnLeft;
        private ToolStripMenuItemEx menuItem_Table_Delete;
        private ToolStripMenuItemEx menuItem_Table_Delete_Rows;
        private ToolStripMenuItemEx menuItem_Table_Delete_Columns;
        private ToolStripMenuItemEx menuItem_Table_Delete_Table;
        private ToolStripMenuItemEx menuItem_Table_Insert_ColumnRight;
        private ToolStripMenuItemEx menuItem_Table_Insert_RowAbove;
        private ToolStripMenuItemEx menuItem_Table_Insert_RowBelow;
        private ToolStripSeparator separator_Table_1;
        private ToolStripMenuItemEx menuItem_Table_Split;
        private ToolStripMenuItemEx menuItem_Table_Split_Horizontally;
        private ToolStripMenuItemEx menuItem_Table_Split_Vertically;
        private ToolStripMenuItemEx menuItem_Table_Merge;
        private ToolStripSeparator separator_Table_2;
        private ToolStripMenuItemEx menuItem_Table_Align_TopLeft;
        private ToolStripMenuItemEx menuItem_Table_Align_TopCenter;
        private ToolStripMenuItemEx menuItem_Table_Align_TopRight;
        private ToolStripMenuItemEx menuItem_Table_Align_CenterLeft;
        private ToolStripMenuItemEx menuItem_Table_Align_Center;
        private ToolStripMenuItemEx menuItem_Table_Align_CenterRight;
        private ToolStripMenuItemEx menuItem_Table_Align_BottomLeft;
        private ToolStripMenuItemEx menuItem_Table_Align_BottomCenter;
        private ToolStripMenuItemEx menuItem_Table_Align_BottomRight;
        private ToolStripMenuItemEx menuItem_Table_Border_Bottom;
        private ToolStripMenuItemEx menuItem_Table_Border_Top;
        private ToolStripMenuItemEx menuItem_Table_Border_Left;
        private ToolStripMenuItemEx menuItem_Table_Border_Right;
        private ToolStripSeparator separator_Table_Border;
        private ToolStripMenuItemEx menuItem_Table_Border_NoBorders;
        private ToolStripMenuItemEx menuItem_Table_Border_All;
        private ToolStripMenuItemEx menuItem_Table_Border_Outside;
        private ToolStripMenuItemEx menuItem_Table_Border_Inside;
        /// <summary>
        /// Its Visible, Visibility and Position are all set by AtMentionsEnabled.
        /// </summary>
        private ControlToolStripButton stripButton_AddMention;
        private ControlToolStripButton stripButton_InsertPlaceholder;
        private ControlToolStripButton stripButton_InsertVariable;

        /// <summary>
        /// Default margin when none is set, shared with other controls through CommonUIConstants.
        /// </summary>
        protected override Padding DefaultMargin => CommonUIConstants.DefaultControlMargin;

        /// <summary>
        /// Designer default is 0. Each assignment calls setPadding, even when the value is
        /// unchanged.
        /// </summary>
        [DefaultValue(0)]
        public int RoundedCornerRadius
        { 
            get => roundedCornerRadius;  
            set 
            {
                roundedCornerRadius = value;
                setPadding();
            }
        }

        /// <summary>
        /// Like RoundedCornerRadius, setting this stores the value and then reapplies padding. The
        /// designer default is Fixed3D.
        /// </summary>
        [DefaultValue(BorderStyle.Fixed3D)]
        public BorderStyle BorderStyle {
            get =>  borderStyle;
            set
            {
                borderStyle = value;
                setPadding();
            }
        }

        /// <summary>
        /// The getter reports only toolStrip_Edit.Visible, while the setter changes both strips.
        /// Control.Visible reads false while the control or a parent is hidden, so this can return
        /// false right after it is set to true.
        /// </summary>
        [DefaultValue(true)]
        public bool ToolbarVisible {
            get => toolStrip_Edit.Visible;
            set {
                toolStrip_buttons.Visible = value;
                toolStrip_Edit.Visible = value;
            }
        }

        public ControlToolStrip  Toolbar => toolStrip_Edit;

        public ControlToolStrip ToolbarButtons => toolStrip_buttons;

        /// <summary>
        /// Only stores the flag. This setter changes no menu item itself.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowEditItemsInContextMenu { get => showEditItemsInContextMenu;
            set {

                showEditItemsInContextMenu = value;
            }
        }

        /// <summary>
        /// Toggles the Insert Variable toolbar button through its Visibility value rather than
        /// Visible. The context-menu Insert Variable item is not changed here.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowInsertVariable
        { 
            get => showInsertVariable;
            set
            {                
                showInsertVariable = value;
                // true maps to Visible and false to Hidden. For example, assigning false hides
                // stripButton_InsertVariable.
                ToolStripItemVisibility visibility = value ? ToolStripItemVisibility.Visible : ToolStripItemVisibility.Hidden;
                stripButton_InsertVariable.Visibility = visibility;
            }
        }

        /// <summary>
        /// Same pattern as ShowInsertVariable, applied to the placeholder toolbar button.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowInsertPlaceholder
        {
            get => showInsertPlaceholder;
            set
            {
                showInsertPlaceholder = value;
                ToolStripItemVisibility visibility = value ? ToolStripItemVisibility.Visible : ToolStripItemVisibility.Hidden;
                stripButton_InsertPlaceholder.Visibility = visibility;
            }
        }

        /// <summary>
        /// Drives the Visible flag of the Paste as Quote context item.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowPasteAsQuote
        {
            get => showPasteAsQuote;
            set
            {
                showPasteAsQuote = value;
                // Reads the value back through the getter, which returns the field that was just
                // assigned.
                menuItem_Context_PasteAsQuote.Visible = ShowPasteAsQuote;
            }
        }

        /// <summary>
        /// Hides or shows both the toolbar image button and the context Insert &gt; Image item. The
        /// Insert Image as Link item is not changed by this setter.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowImageInsertion
        {
            get => allowImageInsertion;
            set
            {
                allowImageInsertion = value;
                ToolStripItemVisibility visibility = value ? ToolStripItemVisibility.Visible : ToolStripItemVisibility.Hidden;
                stripButton_InsertImage.Visibility = visibility;
                menuItem_Context_Insert_Image.Visible = value;
            }
        }

        /// <summary>
        /// Plain flag. Setting it has no side effects.
        /// </summary>
        [DefaultValue(false)]
        public bool AllowFileDrop { get; set; }

        /// <summary>
        /// Forwards straight to documentSpellChecker.Active and keeps no state of its own.
        /// </summary>
        [DefaultValue(false)]
        public bool SpellCheckerActive { get => documentSpellChecker.Active; set => documentSpellChecker.Active = value; }

        /// <summary>
        /// The DefaultValue of null lets the designer treat an unset handler as the default.
        /// </summary>
        [DefaultValue((string)null)]
        public SpellCheckerHandler SpellCheckerHandler
        {
            get => spellCheckerHandler;
            set
            {
                // Assigning the same handler again does nothing, so its events are never
                // subscribed twice by this setter.
                if (spellCheckerHandler != value)
                {
                    // Detach from the previous handler first, so it no longer calls into this
                    // control after it has been replaced.
                    if (spellCheckerHandler != null)
                    {
                        spellCheckerHandler.SpellCheckerChanged -= spellCheckerHandler_SpellCheckerChanged;
                        spellCheckerHandler.SpellCheckerNeedsUpdate -= spellCheckerHandler_SpellCheckerNeedsUpdate;
                    }

                    spellCheckerHandler = value;

                    // Assigning null only detaches. In that case setSpellCheck is not called and
                    // no events are attached.
                    if (spellCheckerHandler != null)
                    {
                        // setSpellCheck runs before the new handler's events are attached.
                        setSpellCheck();

                        spellCheckerHandler.SpellCheckerChanged += spellCheckerHandler_SpellCheckerChanged;
                        spellCheckerHandler.SpellCheckerNeedsUpdate += spellCheckerHandler_SpellCheckerNeedsUpdate;
                    }
                }
            }
        }

        /// <summary>
        /// Hidden from the designer's property grid. Callers get the spell checker instance itself,
        /// not a copy of its settings.
        /// </summary>
        [Browsable(false)]
        public DocumentSpellChecker SpellChecker => documentSpellChecker;

        /// <summary>
        /// Gives the host the Insert submenu itself, so items added to it appear in the editor's
        /// context menu.
        /// </summary>
        [Browsable(false)]
        public ToolStripMenuItem InsertMenu => menuItem_Context_Insert;

        [Browsable(false)]
        public ContextMenuStrip ContextMenu => contextMenuStrip;

        /// <summary>
        /// Direct access to the browser control. Zoom, AtMentionsEnabled and ColonEmojisEnabled all
        /// work through it.
        /// </summary>
        public HtmlEditorBrowser WebBrowser => htmlEditorBrowser;

        [DefaultValue(100)]
        public int Zoom { 
            
            // The getter and setter cast WebBrowser to the fully qualified CefWebBrowserEx type to
            // reach its Zoom value. The designer default is 100.
            get => ((MailClient.Common.UI.Controls.CefWebBrowserEx.CefWebBrowserEx)WebBrowser).Zoom;

            set {

                ((MailClient.Common.UI.Controls.CefWebBrowserEx.CefWebBrowserEx)WebBrowser).Zoom = value;
            } 
        }

        /// <summary>
        /// Besides switching the browser feature, the setter keeps the mention toolbar button in
        /// step with it.
        /// </summary>
        [DefaultValue(false)]
        public bool AtMentionsEnabled
        {
            get => WebBrowser.AtMentionsEnabled;

            set {

                WebBrowser.AtMentionsEnabled = value;
                // Visible is set here in addition to the Visibility and Position values set below.
                stripButton_AddMention.Visible = value;
                // When enabled, the button is marked Visible and placed on the Left. When
                // disabled, it is Hidden and its Position becomes None.
                if (value)
                {
                    stripButton_AddMention.Visibility = ToolStripItemVisibility.Visible;
                    stripButton_AddMention.Position = ToolStripItemPosition.Left;
                }
                else
                {
                    stripButton_AddMention.Visibility = ToolStripItemVisibility.Hidden;
                    stripButton_AddMention.Position = ToolStripItemPosition.None;
                }
            }
        }

        /// <summary>
        /// Passes the value straight to the browser. Unlike AtMentionsEnabled, it changes no
        /// toolbar item.
        /// </summary>
        [DefaultValue(false)]
        public bool ColonEmojisEnabled
        {
            get => WebBrowser.ColonEmojisEnabled;

            set
            {
                WebBrowser.ColonEmojisEnabled = value;
            }
        }

        /// <summary>
        /// Raised through OnEmoticonInsert. Subscribers receive the sender given to that method,
        /// not necessarily this control.
        /// </summary>
        public event EventHandler<EmoticonInsertEventArgs> EmoticonInsert;

        public event EventHandler InsertFileNeeded;

        /// <summary>
        /// The word travels in HtmlControlAddToDictionaryEventArgs. Removal below uses the same
        /// argument type.
        /// </summary>
        public event EventHandler<HtmlControlAddToDictionaryEventArgs> AddCurrentWordToDictionary;

        public event EventHandler<HtmlControlAddToDictionaryEventArgs> RemoveCurrentWordFromDictionary;

        public event EventHandler<HtmlControlSuggestionsCheckEventArgs> SuggestionsNeeded;

        public event EventHandler SuggestionChosen;

        public event EventHandler<PasteNeededEventArgs> PasteNeeded;

        public event EventHandler ToolBarCustomizeNeeded;

        public event EventHandler ToolBarChanged;

        public event EventHandler FormattingApplied;

        public event EventHandler<ToolBarEditContextMenuOpeningEventArgs> ToolBarEditContextMenuOpening;

        public event EventHandler<EventArgs> ZoomChanged;

        /// <summary>
        /// Protected virtual, so derived controls can extend or replace how the event is raised.
        /// The null-conditional call does nothing when there are no subscribers.
        /// </summary>
        protected virtual void OnEmoticonInsert(object sender, EmoticonInsertEventArgs e)
        {
            EmoticonInsert?.Invoke(sender, e);
        }

        /// <summary>
        /// Passes the caller's sender through unchanged, like OnEmoticonInsert.
        /// </summary>
        protected virtual void OnFormattingApplied(object sender, EventArgs e)
        {
            FormattingApplied?.Invoke(sender, e);
        }
    }
}
