/*
 * Hosts a browser-based HTML editor inside a user control and routes clipboard pastes into it. The
 * constructor wires browser, menu and settings events and fills the toolbar image lists, and
 * Dispose unhooks the settings and zoom handlers and deletes the paths kept in temporaryFiles. Key
 * handling toggles JavaScript tracing, closes the paste or image popup on Escape, maps spellcheck
 * shortcuts on macOS and moves focus backwards on Shift+Tab. A paste request runs from
 * htmlEditor_PasteNeeded to one of these, in order of preference: a data-object paste,
 * pasteFormatted (which picks pasteHtml or pasteRtf), pastePlain, or pasteImage.
 */
using CefGlue.MacOS;
using HtmlEditorControl;
using MailClient.BusinessLogic;
using MailClient.Common.UI.Controls.CefWebBrowserEx;
using MailClient.Common.UI.Forms;
using MailClient.Common.UI.Themes.Colors;
using MailClient.HtmlConversion;
using MailClient.Import;
using MailClient.Import.EmbeddedConverters;
using MailClient.Resources.UI;
using MailClient.UI.DataObjects;
using MailClient.Utils;
using MailClient.Utils.Preview;
using MailClient.Utils.Wpf;
using Microsoft.Win32;
using Sgml;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using MailClient.UI.Forms;
using MailClient.UI.Forms.HtmlEditing;
using MailClient.UI.Forms.Utils;
using Xilium.CefGlue.WindowsForms;
using System.Diagnostics.CodeAnalysis;
using KeyEventHandler = System.Windows.Forms.KeyEventHandler;
using Control = System.Windows.Forms.Control;
using MailClient.Common.UI.Controls.ControlToolStrip;
using MailClient.Settings;
using MailClient.Common.UI.Controls.CefWebBrowserEx.IPC;
using SearchOption = System.IO.SearchOption;
using System.Linq;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls.BaseControls;
using System.Text.Json;
using Button = System.Windows.Forms.Button;
using System.ComponentModel.Design;

namespace MailClient.UI.Controls
{
    public partial class ControlHtmlEditor : UserControl, Common.UI.Controls.IRoundedCornersControl, Common.UI.Controls.IInputControl
    {
        private string currentWord = string.Empty;
        private System.Boolean showEditItemsInContextMenu = true;
        /// <summary>
        /// Dispose tries to delete every path in this list and ignores any file that cannot be
        /// removed.
        /// </summary>
        private List<string> temporaryFiles = new List<string>();
        private bool allowImageInsertion = true;
        /// <summary>
        /// Read by setPadding, which sizes Padding from it, and by OnPaintBackground, which takes
        /// the border width from it; starts as Fixed3D.
        /// </summary>
        private BorderStyle borderStyle = BorderStyle.Fixed3D;
        /// <summary>
        /// When false, OnLoad assigns the Insert Variable button to the "customize" group.
        /// </summary>
        private bool showInsertVariable = true;
        private bool showPasteAsQuote = true;
        /// <summary>
        /// Gets or sets the color of the rounded border when the control has input focus.
        /// </summary>
        [DefaultValue(typeof(Color), "Transparent")]
        public Color FocusedBorderColor { get; set; } = Color.Transparent;

        /// <summary>
        /// Gets or sets the color of the rounded border when the control doesn't have input focus.
        /// </summary>
        [DefaultValue(typeof(Color), "Transparent")]
        public Color UnfocusedBorderColor { get; set; } = Color.Transparent;

        /// <summary>
        /// Gets or sets the text that will be displayed when the editor is empty.
        /// </summary>
        [DefaultValue("")]
        [Localizable(true)]
        public string PlaceholderText { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the color of the placeholder.
        /// </summary>
        [DefaultValue(typeof(Color), "LightGray")]
        public virtual Color PlaceholderColor { get; set; } = Color.LightGray;

        /// <summary>
        /// Gets or sets a value that determines whether the editor
        /// uses rounded corners or square corners.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowRoundedCorners { get; set; } = true;

        /// <summary>
        /// Gets or sets shortcut keys for spell checking (navigation to next misspelled word).
        /// </summary>
        [Browsable(false)]
        public Keys NextMisspelledShortcutKeys { get; set; } = (Keys)0x80000 | Keys.OemSemicolon;

        /// <summary>
        /// Gets or sets shortcut keys for spell checking (paint all misspelled words).
        /// </summary>
        [Browsable(false)]
        public Keys MarkAllMisspelledShortcutKeys { get; set; } = (Keys)0x80000 | Keys.Alt | Keys.OemSemicolon;

        public ControlHtmlEditor()
        {
            // Double buffering with all painting in WM_PAINT avoids flicker, and ResizeRedraw
            // repaints the whole control on resize so the border drawn in OnPaintBackground
            // follows the new size.
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            // Must run before the event wiring below, because htmlEditorBrowser and the menu and
            // toolbar items used afterwards are assigned here.
            InitializeComponent();
            
            ((CefWebBrowserEx)htmlEditorBrowser).BeforeContextMenuOpen += WebBrowser_BeforeContextMenuOpen;
            htmlEditorBrowser.ContextMenuStrip = contextMenuStrip;
            htmlEditorBrowser.KeyDown += htmlEditor_KeyDown;
            htmlEditorBrowser.PaintFormatCancelled += htmlEditor_PaintFormatCancelled;
            ((CefWebBrowserEx)htmlEditorBrowser).BeforeBrowse += htmlEditor_BeforeBrowse;            
            // Every browser paste request goes through htmlEditor_PasteNeeded, which decides the
            // format and may insert the content itself.
            htmlEditorBrowser.PasteNeeded += htmlEditor_PasteNeeded;
            htmlEditorBrowser.BeforePaste += HtmlEditorBrowser_BeforePaste;
            htmlEditorBrowser.Modified += HtmlEditorBrowser_Modified;
            htmlEditorBrowser.KeyUp += HtmlEditorBrowser_KeyUp;
            htmlEditorBrowser.PreviewKeyDown += HtmlEditorBrowser_PreviewKeyDown;
            ((CefWebBrowserEx)htmlEditorBrowser).DocumentChange += HtmlEditorBrowser_DocumentChange;
            ((CefWebBrowser)htmlEditorBrowser).LoadStarted += HtmlEditorBrowser_LoadStarted;
            ((CefWebBrowserEx)htmlEditorBrowser).ZoomChanged += HtmlEditorBrowser_ZoomChanged;
            htmlEditorBrowser.DragEnter += HtmlEditorBrowser_DragEnter;
            htmlEditorBrowser.DragDrop += HtmlEditorBrowser_DragDrop;
            ((CefWebBrowserEx)htmlEditorBrowser).AddMessageReceiveDelegate("FunctionCallback", webBrowser_JsFunctionCallback);

            // Settings, localized resources and image lists are only touched at run time, so the
            // designer can create the control without them.
            if (!UIUtils.DesignMode)
            {
                // KeysConverter gives the localized name of the Control modifier; if the text has
                // a '+' after its first character, only the part before it is kept, so a result
                // such as "Ctrl+X" becomes "Ctrl" for the paste button caption.
                string keys = new KeysConverter().ConvertToString(Keys.Control);
                int index = keys?.IndexOf("+", StringComparison.Ordinal) ?? -1;
                if (index > 0)
                {
                    keys = keys.Substring(0, index);
                }

                buttonPaste.Text = string.Format(Controls_base.PasteOptions, keys);

                // The stored setting is cast to ImageSize; the handler below repeats the cast
                // whenever the setting changes, and Dispose unsubscribes it so the settings event
                // no longer reaches a disposed control.
                htmlEditorBrowser.DefaultImageInsertSize = (ImageSize)CommonSettings.DefaultImageSize;
                CommonSettings.DefaultImageSizeChanged += CommonSettings_DefaultImageSizeChanged;
                // The spell checker is bound to this control instance.
                documentSpellChecker.EditorControl = this;
                stripButton_Spellcheck.DropDownItems.Add("");
                // Each toolbar and menu item below takes its image list from
                // MultiResImageResources.
                stripButton_Customize.ImageList = MultiResImageResources.Customize;
                stripButton_Spellcheck.ImageList = MultiResImageResources.Spellcheck;
                menuItem_Context_SpellCheckLanguage.ImageList = MultiResImageResources.SpellcheckLanguage;
                stripButton_Copy.ImageList = MultiResImageResources.Copy;
                stripButton_Cut.ImageList = MultiResImageResources.Cut;
                stripButton_Paste.ImageList = MultiResImageResources.Paste;
                stripButton_Bold.ImageList = MultiResImageResources.Bold;
                stripButton_Italic.ImageList = MultiResImageResources.Italic;
                stripButton_Underline.ImageList = MultiResImageResources.Underline;
                stripButton_Strikeout.ImageList = MultiResImageResources.Strikeout;
                stripButton_PaintFormat.ImageList = MultiResImageResources.CopyFormat;
                stripButton_RemoveFormat.ImageList = MultiResImageResources.Clear;
                stripButton_Font.ImageList = MultiResImageResources.Font;
                stripButton_Undo.ImageList = MultiResImageResources.Undo;
                stripButton_Redo.ImageList = MultiResImageResources.Redo;
                stripButton_UnorderedList.ImageList = MultiResImageResources.List;
                stripButton_InsertVariable.ImageList = MultiResImageResources.Variable;
                stripButton_InsertPlaceholder.ImageList = MultiResImageResources.Placeholder;
                toolStripMenuItem_Bullets_Disc.ImageList = MultiResImageResources.ListDisc;
                toolStripMenuItem_Bullets_Circle.ImageList = MultiResImageResources.ListCircle;
                toolStripMenuItem_Bullets_Square.ImageList = MultiResImageResources.ListSquare;
                stripButton_OrderedList.ImageList = MultiResImageResources.NumberedList;
                toolStripMenuItem_Numbering_Decimal.ImageList = MultiResImageResources.ListDecimal;
                toolStripMenuItem_Numbering_LowLatin.ImageList = MultiResImageResources.ListLowerlatin;
                toolStripMenuItem_Numbering_UpperLatin.ImageList = MultiResImageResources.ListUpperlatin;
                toolStripMenuItem_Numbering_LowRoman.ImageList = MultiResImageResources.ListLowerroman;
                toolStripMenuItem_Numbering_UpperRoman.ImageList = MultiResImageResources.ListUpperroman;
                stripButton_Outdent.ImageList = MultiResImageResources.Outdent;
                stripButton_Indent.ImageList = MultiResImageResources.Indent;
                menuItem_TextAlign_Left.ImageList = MultiResImageResources.LeftAlign;
                menuItem_TextAlign_Center.ImageList = MultiResImageResources.CenterAlign;
                menuItem_TextAlign_Right.ImageList = MultiResImageResources.RightAlign;
                menuItem_TextAlign_Justify.ImageList = MultiResImageResources.Justify;
                stripButton_LeftToRight.ImageList = MultiResImageResources.LeftToRight;
                stripButton_RightToLeft.ImageList = MultiResImageResources.RightToLeft;
                stripButton_InsertLink.ImageList = MultiResImageResources.Link;
                stripButton_InsertImage.ImageList = MultiResImageResources.Picture;
                stripButton_InsertTable.ImageList = MultiResImageResources.Table;
                stripButton_InsertSymbol.ImageList = MultiResImageResources.Symbol;
                stripButton_AddMention.ImageList = MultiResImageResources.Mention;
                menuItem_Table_Border_Left.ImageList = MultiResImageResources.BorderLeft;
                menuItem_Table_Border_Right.ImageList = MultiResImageResources.BorderRight;
                menuItem_Table_Border_Top.ImageList = MultiResImageResources.BorderTop;
                menuItem_Table_Border_Bottom.ImageList = MultiResImageResources.BorderBottom;
                menuItem_Table_Border_NoBorders.ImageList = MultiResImageResources.BorderNone;
                menuItem_Table_Border_All.ImageList = MultiResImageResources.BorderAll;
                menuItem_Table_Border_Inside.ImageList = MultiResImageResources.BorderInside;
                menuItem_Table_Border_Outside.ImageList = MultiResImageResources.BorderOutside;
                menuItem_Table_Align_BottomCenter.ImageList = MultiResImageResources.AlignBottomCenter;
                menuItem_Table_Align_BottomLeft.ImageList = MultiResImageResources.AlignBottomLeft;
                menuItem_Table_Align_BottomRight.ImageList = MultiResImageResources.AlignBottomRight;
                menuItem_Table_Align_Center.ImageList = MultiResImageResources.AlignMidCenter;
                menuItem_Table_Align_CenterLeft.ImageList = MultiResImageResources.AlignMidLeft;
                menuItem_Table_Align_CenterRight.ImageList = MultiResImageResources.AlignMidRight;
                menuItem_Table_Align_TopCenter.ImageList = MultiResImageResources.AlignTopCenter;
                menuItem_Table_Align_TopLeft.ImageList = MultiResImageResources.AlignTopLeft;
                menuItem_Table_Align_TopRight.ImageList = MultiResImageResources.AlignTopRight;
                stripButton_Emoticons.ImageList = MultiResImageResources.Smile;
                buttonPaste.ImageList = MultiResImageResources.Paste;
                buttonImageOptions.ImageList = MultiResImageResources.Picture;
                stripButton_TextAlign.ImageList = MultiResImageResources.LeftAlign;

                // The Translate item and its separator are shown only when the branding feature
                // flags include TranslationsSupport.
                menuItem_Context_Translate.Visible = translateSeparator.Visible = BrandingUtils.Features.HasFlag(ApplicationFeatures.TranslationsSupport);
                
                // With mentions off, the button is both hidden and given Disabled visibility; the
                // placeholder button below only gets its visibility changed, and OnLoad also moves
                // it into the "customize" group.
                if (!AtMentionsEnabled)
                {
                    stripButton_AddMention.Visible = false;
                    stripButton_AddMention.Visibility = ToolStripItemVisibility.Disabled;
                }

                if (!ShowInsertPlaceholder)
                {
                    stripButton_InsertPlaceholder.Visibility = ToolStripItemVisibility.Disabled;
                }
            }

            // Hooked outside the designer check, so it is subscribed in designer mode too.
            WebBrowser.ContextMenuStrip.Opening += ContextMenuStrip_Opening;

            // On macOS the emoticons button is set to take focus; other platforms keep its
            // default.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
            {
                stripButton_Emoticons.ShouldSetFocus = true;
            }
            // The NextMisspelled and MarkAllMisspelled handlers wired here are also called
            // directly from ProcessCmdKey for the macOS shortcuts.
            menuItem_Context_UseAutomaticSpellCheck.Click += UseAutomaticSpellCheckMenuItem_Click;
            menuItem_Context_CheckSpelling.Click += CheckSpellingMenuItem_Click;
            menuItem_Context_NextMisspelled.Click += NextMisspelledToolStripMenuItem_Click;
            menuItem_Context_MarkAllMisspelled.Click += MarkAllMisspelledToolStripMenuItem_Click;
            // Keeps the edit toolbar at least 20 pixels tall; a width of 0 sets no width limit.
            toolStrip_Edit.MinimumSize = new Size(0, 20);
        }        

        /// <summary>
        /// Keeps the browser's default insert size equal to the current setting after the setting
        /// changes.
        /// </summary>
        private void CommonSettings_DefaultImageSizeChanged(object sender, System.EventArgs e)
        {
            htmlEditorBrowser.DefaultImageInsertSize = (ImageSize)CommonSettings.DefaultImageSize;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed cleanup runs only on an explicit Dispose call, not from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                // Detaches from the settings event and the browser zoom event before the base
                // disposal runs.
                CommonSettings.DefaultImageSizeChanged -= CommonSettings_DefaultImageSizeChanged;
                ((CefWebBrowserEx)htmlEditorBrowser).ZoomChanged -= HtmlEditorBrowser_ZoomChanged;

                // IsDisposed is still false on the first call because base.Dispose runs only
                // afterwards, so the temporary files are deleted once; on a repeated Dispose the
                // loop is skipped.
                if (!IsDisposed)
                {
                    foreach (string temporaryFile in temporaryFiles)
                    {
                        // A locked or already missing file throws; the empty catch lets the loop
                        // go on with the remaining files.
                        try
                        {
                            File.Delete(temporaryFile);
                        }
                        catch
                        {
                            // Ignore
                        }
                    }
                }
            }
            base.Dispose(disposing);
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            // Adds one pixel of bottom padding to both tool strips.
            this.toolStrip_Edit.Padding = new Padding(0, 0, 0, 1);
            toolStrip_buttons.Padding = new Padding(0, 0, 0, 1);
            // On macOS the image options button and the browser are made layered through
            // CommonUIUtils.
            if (OperatingSystem.IsMacOS())
            {
                CommonUIUtils.SetLayered(buttonImageOptions, true);
                CommonUIUtils.SetLayered(htmlEditorBrowser, true);
            }

            // Hidden insert buttons are assigned the "customize" group key.
            if (!ShowInsertPlaceholder)
            {
                stripButton_InsertPlaceholder.GroupKey = "customize";
            }

            if (!showInsertVariable)
            {
                stripButton_InsertVariable.GroupKey = "customize";
            }
        }

        /// <summary>
        /// Returning true consumes the key; the log toggle does not return, so Shift+Ctrl+L still
        /// reaches the base implementation.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // SHIFT+CTRL+L - toggle log
            if (keyData.Code() == Keys.L && keyData.HasDisjointModifier() && (keyData.Modifiers() & Keys.Shift) > 0)
            {
                // Each press flips tracing: the JavaScript trace level goes to Info when on and
                // Off when off, and the log at DesktopTracing.LogPath is initialized only when
                // turning on.
                logEnabled = !logEnabled;
                MailClient.Utils.Tracing.JavaScriptTrace.Level = logEnabled ? TraceLevel.Info : TraceLevel.Off;
                if (logEnabled)
                {
                    MailClient.Utils.Tracing.InitializeLog(DesktopTracing.LogPath);
                }
            }

            // ESCAPE - hide image options button
            if (keyData == Keys.Escape)
            {
                // The paste popup is closed before the image popup, so one Escape press closes at
                // most one of them; with neither visible, Escape passes on.
                if (buttonPaste.Visible)
                {
                    hidePastePopup();
                    return true;
                }

                if (buttonImageOptions.Visible)
                {
                    hideImagePopup();
                    return true;
                }
            }

            if (OperatingSystem.IsMacOS())
            {
                // Compared for exact equality with keyData, so the shortcut matches only with
                // exactly these modifiers; both properties can be reassigned.
                if (keyData == NextMisspelledShortcutKeys)
                {
                    NextMisspelledToolStripMenuItem_Click(menuItem_Context_NextMisspelled, EventArgs.Empty);
                    return true;
                }
                
                if (keyData == MarkAllMisspelledShortcutKeys)
                {
                    MarkAllMisspelledToolStripMenuItem_Click(menuItem_Context_MarkAllMisspelled, EventArgs.Empty);
                    return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Shift+Tab moves focus backwards: SelectNextControl with forward false, tab stops only,
        /// nested controls included and wrapping at the ends. e.Handled is set even when no usable
        /// form is found, so the key is consumed either way.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Not sure why this is not handled by the browser control, but this at least makes TABS work.
            if (!e.Handled && e.Modifiers == Keys.Shift && e.KeyCode == Keys.Tab)
            {
                Form form = FindForm();
                if (form != null && !form.IsDisposed)
                {
                    form.SelectNextControl(this, false, true, true, true);
                }
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// The border is drawn with radius 0 when rounded corners are off, and the base background
        /// is painted through the callback. When roundedCornerRadius is above zero and the edit
        /// toolbar is visible, a line is drawn one pixel above the toolbar's bottom in two segments
        /// that leave out the span between the radius and the toolbar's right edge: with toolbar
        /// height 24 and top padding 6, y is 30 and the line sits at 29.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            CommonPaintUtils.DrawControlBorder(e.Graphics, this, AllowRoundedCorners ? RoundedCornerRadius : 0, BorderStyle, () =>
            {
                base.OnPaintBackground(e);
            });
            if (roundedCornerRadius > 0 && toolStrip_Edit.Visible)
            {
                int borderWidth = CommonPaintUtils.GetBorderWidth(borderStyle);
                using (Pen pen = new Pen(Common.UI.Themes.ThemeManager.Instance.GetActiveTheme(this).LightLine))
                {
                    int y = toolStrip_Edit.Height + Padding.Top;
                    e.Graphics.DrawLine(pen, borderWidth, y - 1, roundedCornerRadius, y - 1);
                    e.Graphics.DrawLine(pen, toolStrip_Edit.Right, y - 1, Width - borderWidth - 1, y - 1);
                }
            }
        }

        /// <summary>
        /// Repaints on focus entry and exit so OnPaintBackground redraws the border for the new
        /// focus state.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            Invalidate();
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            Invalidate();
        }

        /* Start public methods */

        /// <summary>
        /// Display the color picker dialog for the font color button.
        /// </summary>
        public void ShowColorDialog()
        {
            // The browser is asked for the current font color, which arrives in FontColorCallback.
            htmlEditorBrowser.GetFontColor(FontColorCallback);
        }

        #region Private methods

        /// <summary>
        /// Pads every side by the border thickness (1 for FixedSingle, 2 for any other style except
        /// None) plus the corner radius when rounded corners are allowed; Fixed3D with radius 4
        /// gives 6. With BorderStyle.None the padding is left unchanged, and Math.Max keeps a
        /// negative radius from shrinking it.
        /// </summary>
        private void setPadding()
        {
            if (borderStyle != BorderStyle.None)
            {
                int max = borderStyle == BorderStyle.FixedSingle ? 1 : 2;
                max += Math.Max(0, AllowRoundedCorners ? RoundedCornerRadius : 0);
                Padding = new Padding(max);
            }
        }

        /// <summary>
        /// Returns true when the clipboard looks like a single image copied from a web page rather
        /// than content carrying text or several elements.
        /// </summary>
        public static bool ClipboardContainsChromeImage()
        {
            IDataObject dataObject = Clipboard.GetDataObject();
            if (dataObject == null)
            {
                return false;
            }

            // On macOS, an image from "Save image as..." will contain Bitmap and UniformResourceLocatorW types
            if (OperatingSystem.IsMacOS() && dataObject.GetDataPresent("Bitmap") && dataObject.GetDataPresent("UniformResourceLocatorW"))
            {
                // On macOS, Bitmap together with UniformResourceLocatorW is enough; no HTML is
                // inspected.
                return true;
            }

            // On windows - an image copied from Chrome be something like this:
            // there should be two formats: Bitmap, HTML Format
            // HTML contains only an img tag with no other content
            if (dataObject.GetDataPresent("Bitmap") && dataObject.GetDataPresent("HTML Format"))
            {
                // Filtered with an empty paste context and empty styles; the extra content it
                // reports is discarded.
                string fragment = TextHelpers.GetFilteredHtmlFromDataObject(dataObject, "", "", out _);
                // SgmlReader in fragment mode with the HTML doctype accepts loose HTML from the
                // clipboard and exposes it as XML nodes.
                SgmlReader reader = new SgmlReader();
                reader.DocType = "HTML";
                reader.Fragment = true;
                reader.InputStream = new StringReader(fragment);
                // The using block disposes the reader on every return path.
                using (SgmlReader sgmlReader = reader)
                {
                    // Each element or text node updates the flag in document order: an img sets it
                    // true only if no img came before, while any other element or text node sets
                    // it false. Once a second img appears, containsImage stays true, so no later
                    // node can set the flag back. Example: "<img>" alone gives true; "<img><span>"
                    // gives false.
                    bool containsSingleImage = false;
                    bool containsImage = false;
                    while (sgmlReader.Read())
                    {
                        if (sgmlReader.NodeType == XmlNodeType.Element)
                        {
                            if (string.Equals(sgmlReader.Name, "img", StringComparison.InvariantCultureIgnoreCase))
                            {
                                if (containsImage)
                                {
                                    // if there are more than one image tags - multiple images were copied from some other place, we should ignore this case
                                    containsSingleImage = false;
                                }
                                else
                                {
                                    containsSingleImage = true;
                                }

                                containsImage = true;
                            }
                            else
                            {
                                // if it included any other elements - it's most likely copied from some other place.
                                containsSingleImage = false;
                            }
                        }
                        else if (sgmlReader.NodeType == XmlNodeType.Text)
                        {
                            // if it contains some text - it's not the chrome image. It must be copied from some other place
                            containsSingleImage = false;
                        }
                    }

                    return containsSingleImage && containsImage;
                }
            }

            // A clipboard without Bitmap, or without either partner format, is not treated as a
            // copied web image.
            return false;            
        }

        /// <summary>
        /// Raises the public PasteNeeded event first; because e.Mode is read afterwards, a
        /// subscriber can change the mode before this handler acts on it. For Paste and
        /// PasteAsQuote it tries, in order, a paste from the data object, a formatted paste, a
        /// plain paste and an image paste; each branch that runs sets e.Mode to PasteOther.
        /// </summary>
        private void htmlEditor_PasteNeeded(object sender, PasteNeededEventArgs e)
        {
            PasteNeeded?.Invoke(this, e);
            if (e.Mode == PasteMode.Paste ||
                e.Mode == PasteMode.PasteAsQuote)
            {
                try
                {
                    IDataObject dataObject = Clipboard.GetDataObject();
                    if (dataObject == null)
                    {
                        return;
                    }

                    bool htmlData = dataObject.GetDataPresent(DataFormats.Html);
                    bool rtfData = dataObject.GetDataPresent(DataFormats.Rtf);
                    bool textData = dataObject.GetDataPresent(DataFormats.Text);
                    // The user's default paste format; Text sends HTML or RTF content to the
                    // plain-text branch.
                    bool pasteTextOnly = Program.Settings.DefaultPasteFormat == PasteFormat.Text;

                    // A second view of the clipboard, used for the data-object paste and the image
                    // check, separate from dataObject above.
                    IDataObject existingDataObject = BaseDataObject.GetClipboardDataObject();                    

                    // Check if we can paste something better than Formatted - then paste directly from data object
                    if (PasteFromDataObject(existingDataObject))
                    {
                        // A paste was made straight from the data object, so the paste options
                        // popup is closed.
                        hidePastePopup();
                        e.Mode = PasteMode.PasteOther;
                    }
                    else if ((htmlData || rtfData) && !pasteTextOnly && !ClipboardContainsChromeImage())
                    {
                        // If pasteFormatted reports nothing pasted, plain text is tried instead.
                        if (!pasteFormatted(true, e.Mode == PasteMode.PasteAsQuote))
                        {
                            pastePlain(true, e.Mode == PasteMode.PasteAsQuote);
                        }
                        e.Mode = PasteMode.PasteOther;
                    }
                    else if ((htmlData || rtfData) && pasteTextOnly || textData)
                    {
                        pastePlain(true, e.Mode == PasteMode.PasteAsQuote);
                        e.Mode = PasteMode.PasteOther;
                    }
                    else if (AllowImageInsertion)
                    {
                        // handle images if plain text and html paste is not allowed or no text data is available
                        if (existingDataObject.GetDataPresent(DataFormats.Bitmap) || existingDataObject.GetDataPresent(DataFormats.EnhancedMetafile))
                        {
                            // The result of pasteImage is not checked, so e.Mode becomes
                            // PasteOther even when saving or inserting the image did not succeed.
                            pasteImage();
                            e.Mode = PasteMode.PasteOther;
                        }
                    }
                }
                catch (ExternalException)
                {
                    // Clipboard access raises ExternalException when the clipboard cannot be read,
                    // for example while another program holds it open; the user then gets an error
                    // box.
                    Common.UI.MessageBox.Show(MailClient.Resources.UI.Forms.PasteOperationFailed,
                        MailClient.Resources.UI.Forms.PasteFailed, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else if (e.Mode != PasteMode.PasteOther)
            {
                // For any other mode except PasteOther, the paste popup button is refreshed
                // through Marshalling.SafeBeginInvokeNoCheck rather than inline.
                Marshalling.SafeBeginInvokeNoCheck(this, () => updatePastePopupButton());
            }
        }

        /// <summary>
        /// Saves the clipboard image as a PNG under a random name from TemporaryFilesManager and
        /// inserts that file into the browser. Path.GetRandomFileName gives a name like
        /// "abcdefgh.ijk"; its extension is dropped and ".png" appended. Returns false when there
        /// is no data object or image, or when saving or inserting throws.
        /// </summary>
        private bool pasteImage()
        {
            var dataObject = BaseDataObject.GetClipboardDataObject();
            if(dataObject != null) {
                var clipboardImage = UIUtils.GetImageFromDataObject(dataObject);
                if(clipboardImage != null) {
                    string fileName = TemporaryFilesManager.GetTemporaryFileName(
                            Path.GetFileNameWithoutExtension(System.IO.Path.GetRandomFileName()) + ".png", false
                        );
                    try 
                    {
                        UIUtils.SaveImageToFile(clipboardImage, fileName, System.Drawing.Imaging.ImageFormat.Png);
                        htmlEditorBrowser.InsertImage(fileName);
                        return true;
                    }
                    catch
                    {
                    }

                }
            }
            return false;
        }

        /// <summary>
        /// Chooses HTML or RTF for a formatted paste and raises OnFormattingApplied after starting
        /// it. Returns false only when the clipboard is empty or has neither HTML nor RTF, because
        /// convertHtmlToImage turns false only when RTF is present.
        /// </summary>
        private bool pasteFormatted(bool updateButton, bool pasteQuote = false)
        {
            IDataObject dataObject = Clipboard.GetDataObject();
            if (dataObject == null)
            {
                return false;
            }

            bool htmlData = dataObject.GetDataPresent(DataFormats.Html);
            bool rtfData = dataObject.GetDataPresent(DataFormats.Rtf);
            bool convertHtmlToImage = htmlData;
            bool containsTable = false;
            if (convertHtmlToImage)
            {
                // In some cases, when copying content from Outlook - it will copy an image with a text.
                // We want to verify if we can paste formatted text (contains tables, etc),
                // or only image
                string htmlContent = Clipboard.GetData(DataFormats.Html) as string;
                // Content declaring the VML namespace gets the special handling below; other HTML
                // is pasted as HTML.
                if (!string.IsNullOrEmpty(htmlContent))
                {
                    if (htmlContent.Contains("xmlns:v=\"urn:schemas-microsoft-com:vml\""))
                    {
                        // this is a screenshot from outlook                        
                        if (htmlContent.Contains("</table>"))
                        {
                            // containsTable becomes pasteHtml's replaceImageData argument, which
                            // rewrites each "<v:imagedata" tag opening to "<img".
                            containsTable = true;
                        }
                        else if (htmlContent.Contains("<v:imagedata"))
                        {
                            // VML image data with no table sends the paste to RTF when RTF exists;
                            // without RTF the HTML is still pasted, with its image tags left as
                            // they are.
                            convertHtmlToImage = !rtfData;
                        }
                    }
                }
            }

            if (htmlData && convertHtmlToImage)
            {
                pasteHtml(updateButton, pasteQuote, containsTable);
                OnFormattingApplied(this, EventArgs.Empty);
                return true;
            }

            if (rtfData)
            {
                pasteRtf(updateButton, pasteQuote);
                OnFormattingApplied(this, EventArgs.Empty);
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Inserts the clipboard as unformatted content. Text wins over HTML: text is HTML-escaped,
        /// while HTML is reduced by MakePlainHtml. When URL auto-detection is on, links are added
        /// to the resulting HTML.
        /// </summary>
        private void pastePlain(bool updateButton, bool pasteQuote = false)
        {
            string escapedText = string.Empty;
            string correctedHtm = string.Empty;

            string result = string.Empty;
            IDataObject dataObject = Clipboard.GetDataObject();
            if (dataObject == null)
            {
                return;
            }
            if(dataObject.GetDataPresent(DataFormats.Text))
            {
                result = Clipboard.GetText();
                correctedHtm = escapedText = HtmlEditorBrowser.HtmlEscapePlain(result);
            } else if(dataObject.GetDataPresent(DataFormats.Html))
            {
                string HtmlBody = dataObject.GetData(DataFormats.Html) as string ?? string.Empty;
                correctedHtm = HtmlConversion.HtmlConversion.MakePlainHtml(HtmlBody);
            }
            if (WebBrowser.AutoDetectURL)
            {
                correctedHtm = BaseTextHelpers.DetectAndReplaceLinks(correctedHtm);
            }

            if (pasteQuote)
            {
                // A quoted paste is always inserted as HTML, wrapped in a div with class quote.
                htmlEditorBrowser.SetSelectedHtml("<div class='quote'>" + correctedHtm + "</div>");
            }
            else if (correctedHtm == escapedText)
            {
                // Reached when link detection changed nothing on the text path, so the raw text is
                // inserted as text; also reached with an empty string when neither format yielded
                // any HTML.
                htmlEditorBrowser.SetSelectedText(result);
            }
            else
            {
                // Link detection changed the escaped text, or the content came from the HTML
                // format, so HTML is inserted.
                htmlEditorBrowser.SetSelectedHtml(correctedHtm);
            }
            
            // The popup button is refreshed only when the caller asks for it.
            if (updateButton)
            {
                updatePastePopupButton();
            }
        }

        /// <summary>
        /// The paste context and then the styles are fetched from the browser through nested
        /// callbacks, and both are handed to the HTML filter; dataObject is read before the first
        /// request.
        /// </summary>
        private void pasteHtml(bool updateButton, bool pasteQuote, bool replaceImageData)
        {
            IDataObject dataObject = Clipboard.GetDataObject();
            if (dataObject == null)
            {
                return;
            }

            htmlEditorBrowser.GetPasteContext(context =>
            {
                htmlEditorBrowser.GetStyles(styles =>
                {
                    // Get html source-code and paste it
                    string htm = TextHelpers.GetFilteredHtmlFromDataObject(dataObject, context, styles, out string extraContent);

                    if (replaceImageData)
                    {
                        // Only the tag opening is renamed; attributes of each element are kept,
                        // and closing "</v:imagedata>" tags are left unchanged.
                        htm = htm.Replace("<v:imagedata", "<img");
                    }

                    if (pasteQuote)
                    {
                        // Quoted pastes get a line break before the quote block.
                        htm = "<br /><div class='quote'>" + htm + "</div>";
                    }

                    // The string overload inserts the filtered HTML together with the extra
                    // content the filter reported.
                    pasteHtml(htm, extraContent, updateButton);
                });
            });
        }

        /// <summary>
        /// Maps each of the ten RtfToHtml image types to the matching System.Drawing ImageFormat;
        /// any other value throws ArgumentOutOfRangeException naming the parameter.
        /// </summary>
        private ImageFormat ConvertImageFormat(RtfToHtml.ImageFormatType format)
        {
            switch (format)
            {                
                case RtfToHtml.ImageFormatType.Bmp:
                    return ImageFormat.Bmp;

                case RtfToHtml.ImageFormatType.Emf:
                    return ImageFormat.Emf;

                case RtfToHtml.ImageFormatType.Exif:
                    return ImageFormat.Exif;

                case RtfToHtml.ImageFormatType.Gif:
                    return ImageFormat.Gif;

                case RtfToHtml.ImageFormatType.Icon:
                    return ImageFormat.Icon;

                case RtfToHtml.ImageFormatType.Jpeg:
                    return ImageFormat.Jpeg;

                case RtfToHtml.ImageFormatType.MemoryBmp:
                    return ImageFormat.MemoryBmp;

                case RtfToHtml.ImageFormatType.Png:
                    return ImageFormat.Png;

                case RtfToHtml.ImageFormatType.Tiff:
                    return ImageFormat.Tiff;

                case RtfToHtml.ImageFormatType.Wmf:
                    return ImageFormat.Wmf;

                default:
                    throw new ArgumentOutOfRangeException(nameof(format));
            }
        }

        #endregion        
    }
}
