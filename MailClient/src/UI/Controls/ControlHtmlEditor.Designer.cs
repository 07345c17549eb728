namespace MailClient.UI.Controls
{
    public partial class ControlHtmlEditor
    {
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolStrip_Edit = new MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStrip();
            this.stripButton_Cut = new MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.stripButton_Copy = new MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.stripButton_Paste = new MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.stripButton_Bold = new MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.stripButton_Italic = new MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.stripButton_Underline = new MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.stripButton_Strikeout = new MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.stripButton_Undo = new MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.stripButton_Redo = new MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.stripButton_Outdent = new MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.stripButton_Indent = new MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.stripButton_TextAlign = new MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.stripButton_InsertLink = new MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.stripButton_InsertImage = new MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.htmlEditorBrowser = new HtmlEditorControl.HtmlEditorBrowser();
            this.contextMenuStrip = new MailClient.Common.UI.Controls.ContextMenuStripEx(this.components);
            this.menuItem_Context_NoSuggestions = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_AddToDictionary = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_RemoveFromDictionary = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuMainSep4 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_Table = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Table_Properties = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_Cut = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Copy = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Paste = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_PasteAsText = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_PasteAsQuote = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_UndoTyping = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_RedoTyping = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator4 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_SelectAll = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuMainSep1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_Format = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Format_FontDialog = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Format_FontColor = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Format_Separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_Format_Normal = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Format_Bold = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Format_Italic = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Format_Underline = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Format_Superscript = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Format_Subscript = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Format_Strikeout = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Format_Separator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_Format_FontIncrease = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Format_FontDecrease = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Format_InsertIndent = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Format_RemoveIndent = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Format_Separator3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_Format_OrderedList = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Format_UnorderedList = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Justify = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Justify_Left = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Justify_Center = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Justify_Right = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Justify_BothSides = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator6 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_Insert = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Insert_DateAndTime = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Insert_File = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Insert_Image = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Insert_ImageAsLink = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Insert_Link = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Insert_Text = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Insert_Html = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Insert_Table = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Insert_Symbol = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Insert_Line = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Insert_Variable = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Insert_Placeholder = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator7 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_Zoom = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ZoomIncrease = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ZoomDecrease = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ZoomOriginal = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_EditSource = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator8 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_SpellCheckLanguage = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_UseAutomaticSpellCheck = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_CheckSpelling = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_NextMisspelled = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_MarkAllMisspelled = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_TextAlign_Left = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_TextAlign_Center = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_TextAlign_Right = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_TextAlign_Justify = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.stripButton_UnorderedList = new MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.stripButton_RemoveFormat = new MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.stripButton_Emoticons = new MailClient.UI.Controls.ToolStripButtons.ControlToolStripButtonEmoticons();
            this.stripButton_InsertTable = new MailClient.UI.Controls.ToolStripButtons.ControlToolStripButtonTableDesigner();
            this.stripButton_InsertSymbol = new MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.stripButton_Spellcheck = new MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.stripButton_Font = new MailClient.UI.Controls.ToolStripButtons.ControlToolStripButtonFontSelector();
            this.stripButton_OrderedList = new MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.stripButton_PaintFormat = new MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.contextMenu_ToolStripCustomize = new MailClient.Common.UI.Controls.ContextMenuStripEx(this.components);
            this.menuItem_RemoveButton = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_AddButton = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Separator = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Customize = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.buttonPaste = new MailClient.UI.Controls.ToolStripButtons.ControlToolStripButtonPasteOptions();
            this.buttonImageOptions = new MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.menuItem_ImageOptions_Small = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_ImageOptions_Medium = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_ImageOptions_Large = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_ImageOptions_Original = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_ImageOptions_Custom = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_ImageOptions_Separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_ImageOptions_Rotate = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_ImageOptions_Rotate_Left = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_ImageOptions_Rotate_Right = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_ImageOptions_Flip = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_ImageOptions_Flip_Vertical = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_ImageOptions_Flip_Horizontal = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_ImageOptions_Separator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_ImageOptions_SetDefault = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Image = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.toolStripMenuItem_Numbering_Decimal = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.toolStripMenuItem_Numbering_LowLatin = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.toolStripMenuItem_Numbering_UpperLatin = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.toolStripMenuItem_Numbering_LowRoman = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.toolStripMenuItem_Numbering_UpperRoman = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.toolStripMenuItem_Bullets_Disc = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.toolStripMenuItem_Bullets_Circle = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.toolStripMenuItem_Bullets_Square = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.discToolStripMenuItem = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.circleToolStripMenuItem = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.squareToolStripMenuItem = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.decimalToolStripMenuItem = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.lowerLatinToolStripMenuItem = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.upperLatinToolStripMenuItem = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.lowerGreekToolStripMenuItem = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.upperGreekToolStripMenuItem = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.stripButton_LeftToRight = new MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.stripButton_RightToLeft = new MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.menuItem_ImageOptions_EditAltText = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.documentSpellChecker = new MailClient.UI.SpellChecker.DocumentSpellChecker(this.components);
            this.menuItem_Context_SeparatorLinks = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_EditLink = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_OpenLink = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_CopyLink = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_RemoveLink = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.stripButton_Customize = new MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.stripSeparator_Customize = new MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStripSeparator();
            this.menuItem_Context_Translate = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.translateSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.tableLayoutPanelEx1 = new MailClient.Common.UI.Controls.TableLayoutPanelEx();
            this.toolStrip_buttons = new MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStrip();
            this.menuItem_Table_Shading = new MailClient.UI.Controls.ToolStripMenuItems.ToolStripFontColor();
            this.menuItem_Table_Align = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Table_Border = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Table_Insert = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Table_Insert_ColumnLeft = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Table_Delete = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Table_Delete_Rows = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Table_Delete_Columns = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Table_Delete_Table = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Table_Insert_ColumnRight = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Table_Insert_RowAbove = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Table_Insert_RowBelow = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.separator_Table_1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Table_Split = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Table_Split_Horizontally = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Table_Split_Vertically = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Table_Merge = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.separator_Table_2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Table_Align_TopLeft = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Table_Align_TopCenter = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Table_Align_TopRight = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Table_Align_CenterLeft = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Table_Align_Center = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Table_Align_CenterRight = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Table_Align_BottomLeft = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Table_Align_BottomCenter = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Table_Align_BottomRight = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Table_Border_Bottom = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Table_Border_Top = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Table_Border_Left = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Table_Border_Right = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.separator_Table_Border = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Table_Border_NoBorders = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Table_Border_All = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Table_Border_Outside = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Table_Border_Inside = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
            this.stripButton_AddMention = new MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.stripButton_InsertPlaceholder = new MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.stripButton_InsertVariable = new MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.tableLayoutPanelEx1.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.contextMenu_ToolStripCustomize.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelEx1
            // 
            this.tableLayoutPanelEx1.ColumnCount = 1;
            this.tableLayoutPanelEx1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelEx1.Controls.Add(this.toolStrip_buttons, 0, 0);
            this.tableLayoutPanelEx1.Controls.Add(this.toolStrip_Edit, 0, 1);
            this.tableLayoutPanelEx1.Controls.Add(this.htmlEditorBrowser, 0, 2);
            this.tableLayoutPanelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelEx1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelEx1.Name = "tableLayoutPanelEx1";
            this.tableLayoutPanelEx1.RowCount = 3;
            this.tableLayoutPanelEx1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelEx1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelEx1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelEx1.Size = new System.Drawing.Size(600, 400);
            this.tableLayoutPanelEx1.TabIndex = 0;
            // 
            // toolStrip_buttons
            // 
            this.toolStrip_buttons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStrip_buttons.Margin = new System.Windows.Forms.Padding(0);
            this.toolStrip_buttons.Name = "toolStrip_buttons";
            this.toolStrip_buttons.Size = new System.Drawing.Size(600, 28);
            // 
            // toolStrip_Edit
            // 
            this.toolStrip_Edit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStrip_Edit.Margin = new System.Windows.Forms.Padding(0);
            this.toolStrip_Edit.Name = "toolStrip_Edit";
            this.toolStrip_Edit.Size = new System.Drawing.Size(600, 28);
            this.toolStrip_Edit.ContextMenuStrip = this.contextMenu_ToolStripCustomize;
            this.toolStrip_Edit.ItemGroups.Add(new MailClient.Common.UI.Controls.ControlToolStrip.ToolStripItemGroup() { GroupName = "clipboard" });
            this.toolStrip_Edit.ItemGroups.Add(new MailClient.Common.UI.Controls.ControlToolStrip.ToolStripItemGroup() { GroupName = "undo" });
            this.toolStrip_Edit.ItemGroups.Add(new MailClient.Common.UI.Controls.ControlToolStrip.ToolStripItemGroup() { GroupName = "font" });
            this.toolStrip_Edit.ItemGroups.Add(new MailClient.Common.UI.Controls.ControlToolStrip.ToolStripItemGroup() { GroupName = "paragraph" });
            this.toolStrip_Edit.ItemGroups.Add(new MailClient.Common.UI.Controls.ControlToolStrip.ToolStripItemGroup() { GroupName = "insert" });
            this.toolStrip_Edit.ItemGroups.Add(new MailClient.Common.UI.Controls.ControlToolStrip.ToolStripItemGroup() { GroupName = "spelling" });
            this.toolStrip_Edit.ItemGroups.Add(new MailClient.Common.UI.Controls.ControlToolStrip.ToolStripItemGroup() { GroupName = "customize" });
            this.toolStrip_Edit.Items.AddRange(new MailClient.Common.UI.Controls.ControlToolStrip.ToolStripItem[] {
            this.stripButton_Cut,
            this.stripButton_Copy,
            this.stripButton_Paste,
            this.stripButton_Undo,
            this.stripButton_Redo,
            this.stripButton_Font,
            this.stripButton_Bold,
            this.stripButton_Italic,
            this.stripButton_Underline,
            this.stripButton_Strikeout,
            this.stripButton_PaintFormat,
            this.stripButton_RemoveFormat,
            this.stripButton_UnorderedList,
            this.stripButton_OrderedList,
            this.stripButton_Outdent,
            this.stripButton_Indent,
            this.stripButton_TextAlign,
            this.stripButton_LeftToRight,
            this.stripButton_RightToLeft,
            this.stripButton_InsertLink,
            this.stripButton_InsertImage,
            this.stripButton_InsertTable,
            this.stripButton_InsertSymbol,
            this.stripButton_Emoticons,
            this.stripButton_AddMention,
            this.stripButton_InsertVariable,
            this.stripButton_InsertPlaceholder,
            this.stripButton_Spellcheck,
            this.stripSeparator_Customize,
            this.stripButton_Customize});
            // 
            // htmlEditorBrowser
            // 
            this.htmlEditorBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.htmlEditorBrowser.Margin = new System.Windows.Forms.Padding(0);
            this.htmlEditorBrowser.Name = "htmlEditorBrowser";
            this.htmlEditorBrowser.Size = new System.Drawing.Size(600, 344);
            this.htmlEditorBrowser.TabIndex = 1;
            // 
            // stripButton_Cut
            // 
            this.stripButton_Cut.Name = "stripButton_Cut";
            this.stripButton_Cut.Text = "Cut";
            this.stripButton_Cut.GroupKey = "clipboard";
            // 
            // stripButton_Copy
            // 
            this.stripButton_Copy.Name = "stripButton_Copy";
            this.stripButton_Copy.Text = "Copy";
            this.stripButton_Copy.GroupKey = "clipboard";
            // 
            // stripButton_Paste
            // 
            this.stripButton_Paste.Name = "stripButton_Paste";
            this.stripButton_Paste.Text = "Paste";
            this.stripButton_Paste.GroupKey = "clipboard";
            // 
            // stripButton_Undo
            // 
            this.stripButton_Undo.Name = "stripButton_Undo";
            this.stripButton_Undo.Text = "Undo";
            this.stripButton_Undo.GroupKey = "undo";
            // 
            // stripButton_Redo
            // 
            this.stripButton_Redo.Name = "stripButton_Redo";
            this.stripButton_Redo.Text = "Redo";
            this.stripButton_Redo.GroupKey = "undo";
            // 
            // stripButton_Font
            // 
            this.stripButton_Font.Name = "stripButton_Font";
            this.stripButton_Font.Text = "Font";
            this.stripButton_Font.GroupKey = "font";
            // 
            // stripButton_Bold
            // 
            this.stripButton_Bold.Name = "stripButton_Bold";
            this.stripButton_Bold.Text = "Bold";
            this.stripButton_Bold.GroupKey = "font";
            // 
            // stripButton_Italic
            // 
            this.stripButton_Italic.Name = "stripButton_Italic";
            this.stripButton_Italic.Text = "Italic";
            this.stripButton_Italic.GroupKey = "font";
            // 
            // stripButton_Underline
            // 
            this.stripButton_Underline.Name = "stripButton_Underline";
            this.stripButton_Underline.Text = "Underline";
            this.stripButton_Underline.GroupKey = "font";
            // 
            // stripButton_Strikeout
            // 
            this.stripButton_Strikeout.Name = "stripButton_Strikeout";
            this.stripButton_Strikeout.Text = "Strikethrough";
            this.stripButton_Strikeout.GroupKey = "font";
            // 
            // stripButton_PaintFormat
            // 
            this.stripButton_PaintFormat.Name = "stripButton_PaintFormat";
            this.stripButton_PaintFormat.Text = "Copy formatting";
            this.stripButton_PaintFormat.GroupKey = "font";
            // 
            // stripButton_RemoveFormat
            // 
            this.stripButton_RemoveFormat.Name = "stripButton_RemoveFormat";
            this.stripButton_RemoveFormat.Text = "Clear formatting";
            this.stripButton_RemoveFormat.GroupKey = "font";
            // 
            // stripButton_UnorderedList
            // 
            this.stripButton_UnorderedList.Name = "stripButton_UnorderedList";
            this.stripButton_UnorderedList.Text = "Bullets";
            this.stripButton_UnorderedList.GroupKey = "paragraph";
            // 
            // stripButton_OrderedList
            // 
            this.stripButton_OrderedList.Name = "stripButton_OrderedList";
            this.stripButton_OrderedList.Text = "Numbering";
            this.stripButton_OrderedList.GroupKey = "paragraph";
            // 
            // stripButton_Outdent
            // 
            this.stripButton_Outdent.Name = "stripButton_Outdent";
            this.stripButton_Outdent.Text = "Decrease indent";
            this.stripButton_Outdent.GroupKey = "paragraph";
            // 
            // stripButton_Indent
            // 
            this.stripButton_Indent.Name = "stripButton_Indent";
            this.stripButton_Indent.Text = "Increase indent";
            this.stripButton_Indent.GroupKey = "paragraph";
            // 
            // stripButton_TextAlign
            // 
            this.stripButton_TextAlign.Name = "stripButton_TextAlign";
            this.stripButton_TextAlign.Text = "Align left";
            this.stripButton_TextAlign.GroupKey = "paragraph";
            // 
            // stripButton_LeftToRight
            // 
            this.stripButton_LeftToRight.Name = "stripButton_LeftToRight";
            this.stripButton_LeftToRight.Text = "Left to right";
            this.stripButton_LeftToRight.GroupKey = "paragraph";
            // 
            // stripButton_RightToLeft
            // 
            this.stripButton_RightToLeft.Name = "stripButton_RightToLeft";
            this.stripButton_RightToLeft.Text = "Right to left";
            this.stripButton_RightToLeft.GroupKey = "paragraph";
            // 
            // stripButton_InsertLink
            // 
            this.stripButton_InsertLink.Name = "stripButton_InsertLink";
            this.stripButton_InsertLink.Text = "Insert link";
            this.stripButton_InsertLink.GroupKey = "insert";
            // 
            // stripButton_InsertImage
            // 
            this.stripButton_InsertImage.Name = "stripButton_InsertImage";
            this.stripButton_InsertImage.Text = "Insert image";
            this.stripButton_InsertImage.GroupKey = "insert";
            // 
            // stripButton_InsertTable
            // 
            this.stripButton_InsertTable.Name = "stripButton_InsertTable";
            this.stripButton_InsertTable.Text = "Insert table";
            this.stripButton_InsertTable.GroupKey = "insert";
            // 
            // stripButton_InsertSymbol
            // 
            this.stripButton_InsertSymbol.Name = "stripButton_InsertSymbol";
            this.stripButton_InsertSymbol.Text = "Insert symbol";
            this.stripButton_InsertSymbol.GroupKey = "insert";
            // 
            // stripButton_Emoticons
            // 
            this.stripButton_Emoticons.Name = "stripButton_Emoticons";
            this.stripButton_Emoticons.Text = "Emoticons";
            this.stripButton_Emoticons.GroupKey = "insert";
            // 
            // stripButton_AddMention
            // 
            this.stripButton_AddMention.Name = "stripButton_AddMention";
            this.stripButton_AddMention.Text = "Mention";
            this.stripButton_AddMention.GroupKey = "insert";
            // 
            // stripButton_InsertVariable
            // 
            this.stripButton_InsertVariable.Name = "stripButton_InsertVariable";
            this.stripButton_InsertVariable.Text = "Insert variable";
            this.stripButton_InsertVariable.GroupKey = "insert";
            // 
            // stripButton_InsertPlaceholder
            // 
            this.stripButton_InsertPlaceholder.Name = "stripButton_InsertPlaceholder";
            this.stripButton_InsertPlaceholder.Text = "Insert placeholder";
            this.stripButton_InsertPlaceholder.GroupKey = "insert";
            // 
            // stripButton_Spellcheck
            // 
            this.stripButton_Spellcheck.Name = "stripButton_Spellcheck";
            this.stripButton_Spellcheck.Text = "Spelling language";
            this.stripButton_Spellcheck.GroupKey = "spelling";
            // 
            // stripSeparator_Customize
            // 
            this.stripSeparator_Customize.Name = "stripSeparator_Customize";
            this.stripSeparator_Customize.GroupKey = "customize";
            // 
            // stripButton_Customize
            // 
            this.stripButton_Customize.Name = "stripButton_Customize";
            this.stripButton_Customize.Text = "Customize toolbar";
            this.stripButton_Customize.GroupKey = "customize";
            // 
            // buttonPaste
            // 
            this.buttonPaste.Name = "buttonPaste";
            this.buttonPaste.Text = "Paste options ({0})";
            this.buttonPaste.Enabled = false;
            this.buttonPaste.Visible = false;
            this.buttonPaste.Size = new System.Drawing.Size(32, 24);
            // 
            // buttonImageOptions
            // 
            this.buttonImageOptions.Name = "buttonImageOptions";
            this.buttonImageOptions.Text = "Image options";
            this.buttonImageOptions.Enabled = false;
            this.buttonImageOptions.Visible = false;
            this.buttonImageOptions.Size = new System.Drawing.Size(32, 24);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_NoSuggestions,
            this.menuItem_Context_Separator1,
            this.menuItem_Context_AddToDictionary,
            this.menuItem_Context_RemoveFromDictionary,
            this.menuMainSep4,
            this.menuItem_Context_Table,
            this.menuItem_Context_Image,
            this.menuItem_Context_Separator2,
            this.menuItem_Context_EditLink,
            this.menuItem_Context_OpenLink,
            this.menuItem_Context_CopyLink,
            this.menuItem_Context_RemoveLink,
            this.menuItem_Context_SeparatorLinks,
            this.menuItem_Context_Cut,
            this.menuItem_Context_Copy,
            this.menuItem_Context_Paste,
            this.menuItem_Context_PasteAsText,
            this.menuItem_Context_PasteAsQuote,
            this.menuItem_Context_Separator3,
            this.menuItem_Context_UndoTyping,
            this.menuItem_Context_RedoTyping,
            this.menuItem_Context_Separator4,
            this.menuItem_Context_SelectAll,
            this.menuMainSep1,
            this.menuItem_Context_Format,
            this.menuItem_Context_Justify,
            this.menuItem_Context_Separator6,
            this.menuItem_Context_Insert,
            this.menuItem_Context_Separator7,
            this.menuItem_Context_Zoom,
            this.menuItem_Context_EditSource,
            this.menuItem_Context_Separator8,
            this.menuItem_Context_SpellCheckLanguage,
            this.menuItem_Context_UseAutomaticSpellCheck,
            this.menuItem_Context_CheckSpelling,
            this.menuItem_Context_NextMisspelled,
            this.menuItem_Context_MarkAllMisspelled,
            this.translateSeparator,
            this.menuItem_Context_Translate});
            // 
            // menuItem_Context_NoSuggestions
            // 
            this.menuItem_Context_NoSuggestions.Name = "menuItem_Context_NoSuggestions";
            this.menuItem_Context_NoSuggestions.Text = "(No suggestions)";
            // 
            // menuItem_Context_Separator1
            // 
            this.menuItem_Context_Separator1.Name = "menuItem_Context_Separator1";
            // 
            // menuItem_Context_AddToDictionary
            // 
            this.menuItem_Context_AddToDictionary.Name = "menuItem_Context_AddToDictionary";
            this.menuItem_Context_AddToDictionary.Text = "Add to dictionary";
            // 
            // menuItem_Context_RemoveFromDictionary
            // 
            this.menuItem_Context_RemoveFromDictionary.Name = "menuItem_Context_RemoveFromDictionary";
            this.menuItem_Context_RemoveFromDictionary.Text = "Remove from dictionary";
            // 
            // menuMainSep4
            // 
            this.menuMainSep4.Name = "menuMainSep4";
            // 
            // menuItem_Context_Image
            // 
            this.menuItem_Context_Image.Name = "menuItem_Context_Image";
            this.menuItem_Context_Image.Text = "Image";
            // 
            // menuItem_Context_Separator2
            // 
            this.menuItem_Context_Separator2.Name = "menuItem_Context_Separator2";
            // 
            // menuItem_Context_EditLink
            // 
            this.menuItem_Context_EditLink.Name = "menuItem_Context_EditLink";
            this.menuItem_Context_EditLink.Text = "Edit link...";
            // 
            // menuItem_Context_OpenLink
            // 
            this.menuItem_Context_OpenLink.Name = "menuItem_Context_OpenLink";
            this.menuItem_Context_OpenLink.Text = "Open link";
            // 
            // menuItem_Context_CopyLink
            // 
            this.menuItem_Context_CopyLink.Name = "menuItem_Context_CopyLink";
            this.menuItem_Context_CopyLink.Text = "Copy link";
            // 
            // menuItem_Context_RemoveLink
            // 
            this.menuItem_Context_RemoveLink.Name = "menuItem_Context_RemoveLink";
            this.menuItem_Context_RemoveLink.Text = "Remove link";
            // 
            // menuItem_Context_SeparatorLinks
            // 
            this.menuItem_Context_SeparatorLinks.Name = "menuItem_Context_SeparatorLinks";
            // 
            // menuItem_Context_Cut
            // 
            this.menuItem_Context_Cut.Name = "menuItem_Context_Cut";
            this.menuItem_Context_Cut.Text = "Cut";
            // 
            // menuItem_Context_Copy
            // 
            this.menuItem_Context_Copy.Name = "menuItem_Context_Copy";
            this.menuItem_Context_Copy.Text = "Copy";
            // 
            // menuItem_Context_Paste
            // 
            this.menuItem_Context_Paste.Name = "menuItem_Context_Paste";
            this.menuItem_Context_Paste.Text = "Paste";
            // 
            // menuItem_Context_PasteAsText
            // 
            this.menuItem_Context_PasteAsText.Name = "menuItem_Context_PasteAsText";
            this.menuItem_Context_PasteAsText.Text = "Paste as text";
            // 
            // menuItem_Context_PasteAsQuote
            // 
            this.menuItem_Context_PasteAsQuote.Name = "menuItem_Context_PasteAsQuote";
            this.menuItem_Context_PasteAsQuote.Text = "Paste as quote";
            // 
            // menuItem_Context_Separator3
            // 
            this.menuItem_Context_Separator3.Name = "menuItem_Context_Separator3";
            // 
            // menuItem_Context_UndoTyping
            // 
            this.menuItem_Context_UndoTyping.Name = "menuItem_Context_UndoTyping";
            this.menuItem_Context_UndoTyping.Text = "Undo";
            // 
            // menuItem_Context_RedoTyping
            // 
            this.menuItem_Context_RedoTyping.Name = "menuItem_Context_RedoTyping";
            this.menuItem_Context_RedoTyping.Text = "Redo";
            // 
            // menuItem_Context_Separator4
            // 
            this.menuItem_Context_Separator4.Name = "menuItem_Context_Separator4";
            // 
            // menuItem_Context_SelectAll
            // 
            this.menuItem_Context_SelectAll.Name = "menuItem_Context_SelectAll";
            this.menuItem_Context_SelectAll.Text = "Select all";
            // 
            // menuMainSep1
            // 
            this.menuMainSep1.Name = "menuMainSep1";
            // 
            // menuItem_Context_Separator6
            // 
            this.menuItem_Context_Separator6.Name = "menuItem_Context_Separator6";
            // 
            // menuItem_Context_Separator7
            // 
            this.menuItem_Context_Separator7.Name = "menuItem_Context_Separator7";
            // 
            // menuItem_Context_EditSource
            // 
            this.menuItem_Context_EditSource.Name = "menuItem_Context_EditSource";
            this.menuItem_Context_EditSource.Text = "Edit source...";
            // 
            // menuItem_Context_Separator8
            // 
            this.menuItem_Context_Separator8.Name = "menuItem_Context_Separator8";
            // 
            // menuItem_Context_SpellCheckLanguage
            // 
            this.menuItem_Context_SpellCheckLanguage.Name = "menuItem_Context_SpellCheckLanguage";
            this.menuItem_Context_SpellCheckLanguage.Text = "Spelling language";
            // 
            // menuItem_Context_UseAutomaticSpellCheck
            // 
            this.menuItem_Context_UseAutomaticSpellCheck.Name = "menuItem_Context_UseAutomaticSpellCheck";
            this.menuItem_Context_UseAutomaticSpellCheck.Text = "Check spelling as you type";
            // 
            // menuItem_Context_CheckSpelling
            // 
            this.menuItem_Context_CheckSpelling.Name = "menuItem_Context_CheckSpelling";
            this.menuItem_Context_CheckSpelling.Text = "Check spelling...";
            // 
            // menuItem_Context_NextMisspelled
            // 
            this.menuItem_Context_NextMisspelled.Name = "menuItem_Context_NextMisspelled";
            this.menuItem_Context_NextMisspelled.Text = "Next misspelled word";
            // 
            // menuItem_Context_MarkAllMisspelled
            // 
            this.menuItem_Context_MarkAllMisspelled.Name = "menuItem_Context_MarkAllMisspelled";
            this.menuItem_Context_MarkAllMisspelled.Text = "Mark all misspelled words";
            // 
            // translateSeparator
            // 
            this.translateSeparator.Name = "translateSeparator";
            // 
            // menuItem_Context_Translate
            // 
            this.menuItem_Context_Translate.Name = "menuItem_Context_Translate";
            this.menuItem_Context_Translate.Text = "Translate...";
            // 
            // menuItem_Context_Table
            // 
            this.menuItem_Context_Table.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_Table_Properties,
            this.menuItem_Table_Insert,
            this.menuItem_Table_Delete,
            this.separator_Table_1,
            this.menuItem_Table_Split,
            this.menuItem_Table_Merge,
            this.separator_Table_2,
            this.menuItem_Table_Align,
            this.menuItem_Table_Border,
            this.menuItem_Table_Shading});
            // 
            // menuItem_Context_Table_Properties
            // 
            this.menuItem_Context_Table_Properties.Name = "menuItem_Context_Table_Properties";
            this.menuItem_Context_Table_Properties.Text = "Table properties...";
            // 
            // separator_Table_1
            // 
            this.separator_Table_1.Name = "separator_Table_1";
            // 
            // menuItem_Table_Merge
            // 
            this.menuItem_Table_Merge.Name = "menuItem_Table_Merge";
            this.menuItem_Table_Merge.Text = "Merge cells";
            // 
            // separator_Table_2
            // 
            this.separator_Table_2.Name = "separator_Table_2";
            // 
            // menuItem_Table_Shading
            // 
            this.menuItem_Table_Shading.Name = "menuItem_Table_Shading";
            this.menuItem_Table_Shading.Text = "Shading";
            // 
            // menuItem_Table_Insert
            // 
            this.menuItem_Table_Insert.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Table_Insert_ColumnLeft,
            this.menuItem_Table_Insert_ColumnRight,
            this.menuItem_Table_Insert_RowAbove,
            this.menuItem_Table_Insert_RowBelow});
            // 
            // menuItem_Table_Insert_ColumnLeft
            // 
            this.menuItem_Table_Insert_ColumnLeft.Name = "menuItem_Table_Insert_ColumnLeft";
            this.menuItem_Table_Insert_ColumnLeft.Text = "Column to the left";
            // 
            // menuItem_Table_Insert_ColumnRight
            // 
            this.menuItem_Table_Insert_ColumnRight.Name = "menuItem_Table_Insert_ColumnRight";
            this.menuItem_Table_Insert_ColumnRight.Text = "Column to the right";
            // 
            // menuItem_Table_Insert_RowAbove
            // 
            this.menuItem_Table_Insert_RowAbove.Name = "menuItem_Table_Insert_RowAbove";
            this.menuItem_Table_Insert_RowAbove.Text = "Row above";
            // 
            // menuItem_Table_Insert_RowBelow
            // 
            this.menuItem_Table_Insert_RowBelow.Name = "menuItem_Table_Insert_RowBelow";
            this.menuItem_Table_Insert_RowBelow.Text = "Row below";
            // 
            // menuItem_Table_Delete
            // 
            this.menuItem_Table_Delete.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Table_Delete_Rows,
            this.menuItem_Table_Delete_Columns,
            this.menuItem_Table_Delete_Table});
            // 
            // menuItem_Table_Delete_Rows
            // 
            this.menuItem_Table_Delete_Rows.Name = "menuItem_Table_Delete_Rows";
            this.menuItem_Table_Delete_Rows.Text = "Rows";
            // 
            // menuItem_Table_Delete_Columns
            // 
            this.menuItem_Table_Delete_Columns.Name = "menuItem_Table_Delete_Columns";
            this.menuItem_Table_Delete_Columns.Text = "Columns";
            // 
            // menuItem_Table_Delete_Table
            // 
            this.menuItem_Table_Delete_Table.Name = "menuItem_Table_Delete_Table";
            this.menuItem_Table_Delete_Table.Text = "Table";
            // 
            // menuItem_Table_Split
            // 
            this.menuItem_Table_Split.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Table_Split_Horizontally,
            this.menuItem_Table_Split_Vertically});
            // 
            // menuItem_Table_Split_Horizontally
            // 
            this.menuItem_Table_Split_Horizontally.Name = "menuItem_Table_Split_Horizontally";
            this.menuItem_Table_Split_Horizontally.Text = "Horizontally";
            // 
            // menuItem_Table_Split_Vertically
            // 
            this.menuItem_Table_Split_Vertically.Name = "menuItem_Table_Split_Vertically";
            this.menuItem_Table_Split_Vertically.Text = "Vertically";
            // 
            // menuItem_Table_Align
            // 
            this.menuItem_Table_Align.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Table_Align_TopLeft,
            this.menuItem_Table_Align_TopCenter,
            this.menuItem_Table_Align_TopRight,
            this.menuItem_Table_Align_CenterLeft,
            this.menuItem_Table_Align_Center,
            this.menuItem_Table_Align_CenterRight,
            this.menuItem_Table_Align_BottomLeft,
            this.menuItem_Table_Align_BottomCenter,
            this.menuItem_Table_Align_BottomRight});
            // 
            // menuItem_Table_Align_TopLeft
            // 
            this.menuItem_Table_Align_TopLeft.Name = "menuItem_Table_Align_TopLeft";
            this.menuItem_Table_Align_TopLeft.Text = "Top left";
            this.menuItem_Table_Align_TopLeft.Tag = "top-left";
            // 
            // menuItem_Table_Align_TopCenter
            // 
            this.menuItem_Table_Align_TopCenter.Name = "menuItem_Table_Align_TopCenter";
            this.menuItem_Table_Align_TopCenter.Text = "Top center";
            this.menuItem_Table_Align_TopCenter.Tag = "top-center";
            // 
            // menuItem_Table_Align_TopRight
            // 
            this.menuItem_Table_Align_TopRight.Name = "menuItem_Table_Align_TopRight";
            this.menuItem_Table_Align_TopRight.Text = "Top right";
            this.menuItem_Table_Align_TopRight.Tag = "top-right";
            // 
            // menuItem_Table_Align_CenterLeft
            // 
            this.menuItem_Table_Align_CenterLeft.Name = "menuItem_Table_Align_CenterLeft";
            this.menuItem_Table_Align_CenterLeft.Text = "Middle left";
            this.menuItem_Table_Align_CenterLeft.Tag = "middle-left";
            // 
            // menuItem_Table_Align_Center
            // 
            this.menuItem_Table_Align_Center.Name = "menuItem_Table_Align_Center";
            this.menuItem_Table_Align_Center.Text = "Middle center";
            this.menuItem_Table_Align_Center.Tag = "middle-center";
            // 
            // menuItem_Table_Align_CenterRight
            // 
            this.menuItem_Table_Align_CenterRight.Name = "menuItem_Table_Align_CenterRight";
            this.menuItem_Table_Align_CenterRight.Text = "Middle right";
            this.menuItem_Table_Align_CenterRight.Tag = "middle-right";
            // 
            // menuItem_Table_Align_BottomLeft
            // 
            this.menuItem_Table_Align_BottomLeft.Name = "menuItem_Table_Align_BottomLeft";
            this.menuItem_Table_Align_BottomLeft.Text = "Bottom left";
            this.menuItem_Table_Align_BottomLeft.Tag = "bottom-left";
            // 
            // menuItem_Table_Align_BottomCenter
            // 
            this.menuItem_Table_Align_BottomCenter.Name = "menuItem_Table_Align_BottomCenter";
            this.menuItem_Table_Align_BottomCenter.Text = "Bottom center";
            this.menuItem_Table_Align_BottomCenter.Tag = "bottom-center";
            // 
            // menuItem_Table_Align_BottomRight
            // 
            this.menuItem_Table_Align_BottomRight.Name = "menuItem_Table_Align_BottomRight";
            this.menuItem_Table_Align_BottomRight.Text = "Bottom right";
            this.menuItem_Table_Align_BottomRight.Tag = "bottom-right";
            // 
            // menuItem_Table_Border
            // 
            this.menuItem_Table_Border.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Table_Border_Bottom,
            this.menuItem_Table_Border_Top,
            this.menuItem_Table_Border_Left,
            this.menuItem_Table_Border_Right,
            this.separator_Table_Border,
            this.menuItem_Table_Border_NoBorders,
            this.menuItem_Table_Border_All,
            this.menuItem_Table_Border_Outside,
            this.menuItem_Table_Border_Inside});
            // 
            // menuItem_Table_Border_Bottom
            // 
            this.menuItem_Table_Border_Bottom.Name = "menuItem_Table_Border_Bottom";
            this.menuItem_Table_Border_Bottom.Text = "Bottom border";
            this.menuItem_Table_Border_Bottom.Tag = "bottom";
            // 
            // menuItem_Table_Border_Top
            // 
            this.menuItem_Table_Border_Top.Name = "menuItem_Table_Border_Top";
            this.menuItem_Table_Border_Top.Text = "Top border";
            this.menuItem_Table_Border_Top.Tag = "top";
            // 
            // menuItem_Table_Border_Left
            // 
            this.menuItem_Table_Border_Left.Name = "menuItem_Table_Border_Left";
            this.menuItem_Table_Border_Left.Text = "Left border";
            this.menuItem_Table_Border_Left.Tag = "left";
            // 
            // menuItem_Table_Border_Right
            // 
            this.menuItem_Table_Border_Right.Name = "menuItem_Table_Border_Right";
            this.menuItem_Table_Border_Right.Text = "Right border";
            this.menuItem_Table_Border_Right.Tag = "right";
            // 
            // separator_Table_Border
            // 
            this.separator_Table_Border.Name = "separator_Table_Border";
            // 
            // menuItem_Table_Border_NoBorders
            // 
            this.menuItem_Table_Border_NoBorders.Name = "menuItem_Table_Border_NoBorders";
            this.menuItem_Table_Border_NoBorders.Text = "No border";
            this.menuItem_Table_Border_NoBorders.Tag = "none";
            // 
            // menuItem_Table_Border_All
            // 
            this.menuItem_Table_Border_All.Name = "menuItem_Table_Border_All";
            this.menuItem_Table_Border_All.Text = "All borders";
            this.menuItem_Table_Border_All.Tag = "all";
            // 
            // menuItem_Table_Border_Outside
            // 
            this.menuItem_Table_Border_Outside.Name = "menuItem_Table_Border_Outside";
            this.menuItem_Table_Border_Outside.Text = "Outside borders";
            this.menuItem_Table_Border_Outside.Tag = "outside";
            // 
            // menuItem_Table_Border_Inside
            // 
            this.menuItem_Table_Border_Inside.Name = "menuItem_Table_Border_Inside";
            this.menuItem_Table_Border_Inside.Text = "Inside borders";
            this.menuItem_Table_Border_Inside.Tag = "inside";
            // 
            // menuItem_Context_Format
            // 
            this.menuItem_Context_Format.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_Format_FontDialog,
            this.menuItem_Context_Format_FontColor,
            this.menuItem_Context_Format_Separator1,
            this.menuItem_Context_Format_Normal,
            this.menuItem_Context_Format_Bold,
            this.menuItem_Context_Format_Italic,
            this.menuItem_Context_Format_Underline,
            this.menuItem_Context_Format_Superscript,
            this.menuItem_Context_Format_Subscript,
            this.menuItem_Context_Format_Strikeout,
            this.menuItem_Context_Format_Separator2,
            this.menuItem_Context_Format_FontIncrease,
            this.menuItem_Context_Format_FontDecrease,
            this.menuItem_Context_Format_InsertIndent,
            this.menuItem_Context_Format_RemoveIndent,
            this.menuItem_Context_Format_Separator3,
            this.menuItem_Context_Format_OrderedList,
            this.menuItem_Context_Format_UnorderedList});
            // 
            // menuItem_Context_Format_FontDialog
            // 
            this.menuItem_Context_Format_FontDialog.Name = "menuItem_Context_Format_FontDialog";
            this.menuItem_Context_Format_FontDialog.Text = "Font...";
            // 
            // menuItem_Context_Format_FontColor
            // 
            this.menuItem_Context_Format_FontColor.Name = "menuItem_Context_Format_FontColor";
            this.menuItem_Context_Format_FontColor.Text = "Font color...";
            // 
            // menuItem_Context_Format_Separator1
            // 
            this.menuItem_Context_Format_Separator1.Name = "menuItem_Context_Format_Separator1";
            // 
            // menuItem_Context_Format_Normal
            // 
            this.menuItem_Context_Format_Normal.Name = "menuItem_Context_Format_Normal";
            this.menuItem_Context_Format_Normal.Text = "Normal";
            // 
            // menuItem_Context_Format_Bold
            // 
            this.menuItem_Context_Format_Bold.Name = "menuItem_Context_Format_Bold";
            this.menuItem_Context_Format_Bold.Text = "Bold";
            // 
            // menuItem_Context_Format_Italic
            // 
            this.menuItem_Context_Format_Italic.Name = "menuItem_Context_Format_Italic";
            this.menuItem_Context_Format_Italic.Text = "Italic";
            // 
            // menuItem_Context_Format_Underline
            // 
            this.menuItem_Context_Format_Underline.Name = "menuItem_Context_Format_Underline";
            this.menuItem_Context_Format_Underline.Text = "Underline";
            // 
            // menuItem_Context_Format_Superscript
            // 
            this.menuItem_Context_Format_Superscript.Name = "menuItem_Context_Format_Superscript";
            this.menuItem_Context_Format_Superscript.Text = "Superscript";
            // 
            // menuItem_Context_Format_Subscript
            // 
            this.menuItem_Context_Format_Subscript.Name = "menuItem_Context_Format_Subscript";
            this.menuItem_Context_Format_Subscript.Text = "Subscript";
            // 
            // menuItem_Context_Format_Strikeout
            // 
            this.menuItem_Context_Format_Strikeout.Name = "menuItem_Context_Format_Strikeout";
            this.menuItem_Context_Format_Strikeout.Text = "Strikethrough";
            // 
            // menuItem_Context_Format_Separator2
            // 
            this.menuItem_Context_Format_Separator2.Name = "menuItem_Context_Format_Separator2";
            // 
            // menuItem_Context_Format_FontIncrease
            // 
            this.menuItem_Context_Format_FontIncrease.Name = "menuItem_Context_Format_FontIncrease";
            this.menuItem_Context_Format_FontIncrease.Text = "Increase font size";
            // 
            // menuItem_Context_Format_FontDecrease
            // 
            this.menuItem_Context_Format_FontDecrease.Name = "menuItem_Context_Format_FontDecrease";
            this.menuItem_Context_Format_FontDecrease.Text = "Decrease font size";
            // 
            // menuItem_Context_Format_InsertIndent
            // 
            this.menuItem_Context_Format_InsertIndent.Name = "menuItem_Context_Format_InsertIndent";
            this.menuItem_Context_Format_InsertIndent.Text = "Increase indent";
            // 
            // menuItem_Context_Format_RemoveIndent
            // 
            this.menuItem_Context_Format_RemoveIndent.Name = "menuItem_Context_Format_RemoveIndent";
            this.menuItem_Context_Format_RemoveIndent.Text = "Decrease indent";
            // 
            // menuItem_Context_Format_Separator3
            // 
            this.menuItem_Context_Format_Separator3.Name = "menuItem_Context_Format_Separator3";
            // 
            // menuItem_Context_Format_OrderedList
            // 
            this.menuItem_Context_Format_OrderedList.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.decimalToolStripMenuItem,
            this.lowerLatinToolStripMenuItem,
            this.upperLatinToolStripMenuItem,
            this.lowerGreekToolStripMenuItem,
            this.upperGreekToolStripMenuItem});
            // 
            // decimalToolStripMenuItem
            // 
            this.decimalToolStripMenuItem.Name = "decimalToolStripMenuItem";
            this.decimalToolStripMenuItem.Text = "1. 2. 3.";
            this.decimalToolStripMenuItem.Tag = "decimal";
            // 
            // lowerLatinToolStripMenuItem
            // 
            this.lowerLatinToolStripMenuItem.Name = "lowerLatinToolStripMenuItem";
            this.lowerLatinToolStripMenuItem.Text = "a. b. c.";
            this.lowerLatinToolStripMenuItem.Tag = "lower-latin";
            // 
            // upperLatinToolStripMenuItem
            // 
            this.upperLatinToolStripMenuItem.Name = "upperLatinToolStripMenuItem";
            this.upperLatinToolStripMenuItem.Text = "A. B. C.";
            this.upperLatinToolStripMenuItem.Tag = "upper-latin";
            // 
            // lowerGreekToolStripMenuItem
            // 
            this.lowerGreekToolStripMenuItem.Name = "lowerGreekToolStripMenuItem";
            this.lowerGreekToolStripMenuItem.Text = "α. β. γ.";
            this.lowerGreekToolStripMenuItem.Tag = "lower-greek";
            // 
            // upperGreekToolStripMenuItem
            // 
            this.upperGreekToolStripMenuItem.Name = "upperGreekToolStripMenuItem";
            this.upperGreekToolStripMenuItem.Text = "Α. Β. Γ.";
            this.upperGreekToolStripMenuItem.Tag = "upper-greek";
            // 
            // menuItem_Context_Format_UnorderedList
            // 
            this.menuItem_Context_Format_UnorderedList.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.discToolStripMenuItem,
            this.circleToolStripMenuItem,
            this.squareToolStripMenuItem});
            // 
            // discToolStripMenuItem
            // 
            this.discToolStripMenuItem.Name = "discToolStripMenuItem";
            this.discToolStripMenuItem.Text = "Disc";
            this.discToolStripMenuItem.Tag = "disc";
            // 
            // circleToolStripMenuItem
            // 
            this.circleToolStripMenuItem.Name = "circleToolStripMenuItem";
            this.circleToolStripMenuItem.Text = "Circle";
            this.circleToolStripMenuItem.Tag = "circle";
            // 
            // squareToolStripMenuItem
            // 
            this.squareToolStripMenuItem.Name = "squareToolStripMenuItem";
            this.squareToolStripMenuItem.Text = "Square";
            this.squareToolStripMenuItem.Tag = "square";
            // 
            // menuItem_Context_Justify
            // 
            this.menuItem_Context_Justify.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_Justify_Left,
            this.menuItem_Context_Justify_Center,
            this.menuItem_Context_Justify_Right,
            this.menuItem_Context_Justify_BothSides});
            // 
            // menuItem_Context_Justify_Left
            // 
            this.menuItem_Context_Justify_Left.Name = "menuItem_Context_Justify_Left";
            this.menuItem_Context_Justify_Left.Text = "Left";
            // 
            // menuItem_Context_Justify_Center
            // 
            this.menuItem_Context_Justify_Center.Name = "menuItem_Context_Justify_Center";
            this.menuItem_Context_Justify_Center.Text = "Center";
            // 
            // menuItem_Context_Justify_Right
            // 
            this.menuItem_Context_Justify_Right.Name = "menuItem_Context_Justify_Right";
            this.menuItem_Context_Justify_Right.Text = "Right";
            // 
            // menuItem_Context_Justify_BothSides
            // 
            this.menuItem_Context_Justify_BothSides.Name = "menuItem_Context_Justify_BothSides";
            this.menuItem_Context_Justify_BothSides.Text = "Both sides";
            // 
            // menuItem_Context_Insert
            // 
            this.menuItem_Context_Insert.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_Insert_DateAndTime,
            this.menuItem_Context_Insert_File,
            this.menuItem_Context_Insert_Image,
            this.menuItem_Context_Insert_ImageAsLink,
            this.menuItem_Context_Insert_Link,
            this.menuItem_Context_Insert_Text,
            this.menuItem_Context_Insert_Html,
            this.menuItem_Context_Insert_Table,
            this.menuItem_Context_Insert_Symbol,
            this.menuItem_Context_Insert_Line,
            this.menuItem_Context_Insert_Variable,
            this.menuItem_Context_Insert_Placeholder});
            // 
            // menuItem_Context_Insert_DateAndTime
            // 
            this.menuItem_Context_Insert_DateAndTime.Name = "menuItem_Context_Insert_DateAndTime";
            this.menuItem_Context_Insert_DateAndTime.Text = "Date and time";
            // 
            // menuItem_Context_Insert_File
            // 
            this.menuItem_Context_Insert_File.Name = "menuItem_Context_Insert_File";
            this.menuItem_Context_Insert_File.Text = "File...";
            // 
            // menuItem_Context_Insert_Image
            // 
            this.menuItem_Context_Insert_Image.Name = "menuItem_Context_Insert_Image";
            this.menuItem_Context_Insert_Image.Text = "Image...";
            // 
            // menuItem_Context_Insert_ImageAsLink
            // 
            this.menuItem_Context_Insert_ImageAsLink.Name = "menuItem_Context_Insert_ImageAsLink";
            this.menuItem_Context_Insert_ImageAsLink.Text = "Image as link...";
            // 
            // menuItem_Context_Insert_Link
            // 
            this.menuItem_Context_Insert_Link.Name = "menuItem_Context_Insert_Link";
            this.menuItem_Context_Insert_Link.Text = "Link...";
            // 
            // menuItem_Context_Insert_Text
            // 
            this.menuItem_Context_Insert_Text.Name = "menuItem_Context_Insert_Text";
            this.menuItem_Context_Insert_Text.Text = "Text...";
            // 
            // menuItem_Context_Insert_Html
            // 
            this.menuItem_Context_Insert_Html.Name = "menuItem_Context_Insert_Html";
            this.menuItem_Context_Insert_Html.Text = "HTML...";
            // 
            // menuItem_Context_Insert_Table
            // 
            this.menuItem_Context_Insert_Table.Name = "menuItem_Context_Insert_Table";
            this.menuItem_Context_Insert_Table.Text = "Table...";
            // 
            // menuItem_Context_Insert_Symbol
            // 
            this.menuItem_Context_Insert_Symbol.Name = "menuItem_Context_Insert_Symbol";
            this.menuItem_Context_Insert_Symbol.Text = "Symbol...";
            // 
            // menuItem_Context_Insert_Line
            // 
            this.menuItem_Context_Insert_Line.Name = "menuItem_Context_Insert_Line";
            this.menuItem_Context_Insert_Line.Text = "Horizontal line";
            // 
            // menuItem_Context_Insert_Variable
            // 
            this.menuItem_Context_Insert_Variable.Name = "menuItem_Context_Insert_Variable";
            this.menuItem_Context_Insert_Variable.Text = "Variable...";
            // 
            // menuItem_Context_Insert_Placeholder
            // 
            this.menuItem_Context_Insert_Placeholder.Name = "menuItem_Context_Insert_Placeholder";
            this.menuItem_Context_Insert_Placeholder.Text = "Placeholder...";
            // 
            // menuItem_Context_Zoom
            // 
            this.menuItem_Context_Zoom.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_ZoomIncrease,
            this.menuItem_Context_ZoomDecrease,
            this.menuItem_Context_ZoomOriginal});
            // 
            // menuItem_Context_ZoomIncrease
            // 
            this.menuItem_Context_ZoomIncrease.Name = "menuItem_Context_ZoomIncrease";
            this.menuItem_Context_ZoomIncrease.Text = "Zoom in";
            // 
            // menuItem_Context_ZoomDecrease
            // 
            this.menuItem_Context_ZoomDecrease.Name = "menuItem_Context_ZoomDecrease";
            this.menuItem_Context_ZoomDecrease.Text = "Zoom out";
            // 
            // menuItem_Context_ZoomOriginal
            // 
            this.menuItem_Context_ZoomOriginal.Name = "menuItem_Context_ZoomOriginal";
            this.menuItem_Context_ZoomOriginal.Text = "Original size";
            // 
            // stripButton_TextAlign
            // 
            this.stripButton_TextAlign.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_TextAlign_Left,
            this.menuItem_TextAlign_Center,
            this.menuItem_TextAlign_Right,
            this.menuItem_TextAlign_Justify});
            // 
            // menuItem_TextAlign_Left
            // 
            this.menuItem_TextAlign_Left.Name = "menuItem_TextAlign_Left";
            this.menuItem_TextAlign_Left.Text = "Align left";
            // 
            // menuItem_TextAlign_Center
            // 
            this.menuItem_TextAlign_Center.Name = "menuItem_TextAlign_Center";
            this.menuItem_TextAlign_Center.Text = "Center";
            // 
            // menuItem_TextAlign_Right
            // 
            this.menuItem_TextAlign_Right.Name = "menuItem_TextAlign_Right";
            this.menuItem_TextAlign_Right.Text = "Align right";
            // 
            // menuItem_TextAlign_Justify
            // 
            this.menuItem_TextAlign_Justify.Name = "menuItem_TextAlign_Justify";
            this.menuItem_TextAlign_Justify.Text = "Justify";
            // 
            // stripButton_UnorderedList
            // 
            this.stripButton_UnorderedList.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_Bullets_Disc,
            this.toolStripMenuItem_Bullets_Circle,
            this.toolStripMenuItem_Bullets_Square});
            // 
            // toolStripMenuItem_Bullets_Disc
            // 
            this.toolStripMenuItem_Bullets_Disc.Name = "toolStripMenuItem_Bullets_Disc";
            this.toolStripMenuItem_Bullets_Disc.Text = "Disc";
            this.toolStripMenuItem_Bullets_Disc.Tag = "disc";
            // 
            // toolStripMenuItem_Bullets_Circle
            // 
            this.toolStripMenuItem_Bullets_Circle.Name = "toolStripMenuItem_Bullets_Circle";
            this.toolStripMenuItem_Bullets_Circle.Text = "Circle";
            this.toolStripMenuItem_Bullets_Circle.Tag = "circle";
            // 
            // toolStripMenuItem_Bullets_Square
            // 
            this.toolStripMenuItem_Bullets_Square.Name = "toolStripMenuItem_Bullets_Square";
            this.toolStripMenuItem_Bullets_Square.Text = "Square";
            this.toolStripMenuItem_Bullets_Square.Tag = "square";
            // 
            // stripButton_OrderedList
            // 
            this.stripButton_OrderedList.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_Numbering_Decimal,
            this.toolStripMenuItem_Numbering_LowLatin,
            this.toolStripMenuItem_Numbering_UpperLatin,
            this.toolStripMenuItem_Numbering_LowRoman,
            this.toolStripMenuItem_Numbering_UpperRoman});
            // 
            // toolStripMenuItem_Numbering_Decimal
            // 
            this.toolStripMenuItem_Numbering_Decimal.Name = "toolStripMenuItem_Numbering_Decimal";
            this.toolStripMenuItem_Numbering_Decimal.Text = "1. 2. 3.";
            this.toolStripMenuItem_Numbering_Decimal.Tag = "decimal";
            // 
            // toolStripMenuItem_Numbering_LowLatin
            // 
            this.toolStripMenuItem_Numbering_LowLatin.Name = "toolStripMenuItem_Numbering_LowLatin";
            this.toolStripMenuItem_Numbering_LowLatin.Text = "a. b. c.";
            this.toolStripMenuItem_Numbering_LowLatin.Tag = "lower-latin";
            // 
            // toolStripMenuItem_Numbering_UpperLatin
            // 
            this.toolStripMenuItem_Numbering_UpperLatin.Name = "toolStripMenuItem_Numbering_UpperLatin";
            this.toolStripMenuItem_Numbering_UpperLatin.Text = "A. B. C.";
            this.toolStripMenuItem_Numbering_UpperLatin.Tag = "upper-latin";
            // 
            // toolStripMenuItem_Numbering_LowRoman
            // 
            this.toolStripMenuItem_Numbering_LowRoman.Name = "toolStripMenuItem_Numbering_LowRoman";
            this.toolStripMenuItem_Numbering_LowRoman.Text = "i. ii. iii.";
            this.toolStripMenuItem_Numbering_LowRoman.Tag = "lower-roman";
            // 
            // toolStripMenuItem_Numbering_UpperRoman
            // 
            this.toolStripMenuItem_Numbering_UpperRoman.Name = "toolStripMenuItem_Numbering_UpperRoman";
            this.toolStripMenuItem_Numbering_UpperRoman.Text = "I. II. III.";
            this.toolStripMenuItem_Numbering_UpperRoman.Tag = "upper-roman";
            // 
            // buttonImageOptions
            // 
            this.buttonImageOptions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_ImageOptions_Small,
            this.menuItem_ImageOptions_Medium,
            this.menuItem_ImageOptions_Large,
            this.menuItem_ImageOptions_Original,
            this.menuItem_ImageOptions_Custom,
            this.menuItem_ImageOptions_Separator1,
            this.menuItem_ImageOptions_Rotate,
            this.menuItem_ImageOptions_Flip,
            this.toolStripSeparator1,
            this.menuItem_ImageOptions_EditAltText,
            this.menuItem_ImageOptions_Separator2,
            this.menuItem_ImageOptions_SetDefault});
            // 
            // menuItem_ImageOptions_Small
            // 
            this.menuItem_ImageOptions_Small.Name = "menuItem_ImageOptions_Small";
            this.menuItem_ImageOptions_Small.Text = "Small";
            this.menuItem_ImageOptions_Small.Tag = "size_small";
            // 
            // menuItem_ImageOptions_Medium
            // 
            this.menuItem_ImageOptions_Medium.Name = "menuItem_ImageOptions_Medium";
            this.menuItem_ImageOptions_Medium.Text = "Medium";
            this.menuItem_ImageOptions_Medium.Tag = "size_medium";
            // 
            // menuItem_ImageOptions_Large
            // 
            this.menuItem_ImageOptions_Large.Name = "menuItem_ImageOptions_Large";
            this.menuItem_ImageOptions_Large.Text = "Large";
            this.menuItem_ImageOptions_Large.Tag = "size_large";
            // 
            // menuItem_ImageOptions_Original
            // 
            this.menuItem_ImageOptions_Original.Name = "menuItem_ImageOptions_Original";
            this.menuItem_ImageOptions_Original.Text = "Original size";
            this.menuItem_ImageOptions_Original.Tag = "size_original";
            // 
            // menuItem_ImageOptions_Custom
            // 
            this.menuItem_ImageOptions_Custom.Name = "menuItem_ImageOptions_Custom";
            this.menuItem_ImageOptions_Custom.Text = "Custom size...";
            this.menuItem_ImageOptions_Custom.Tag = "size_custom";
            // 
            // menuItem_ImageOptions_Separator1
            // 
            this.menuItem_ImageOptions_Separator1.Name = "menuItem_ImageOptions_Separator1";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // menuItem_ImageOptions_EditAltText
            // 
            this.menuItem_ImageOptions_EditAltText.Name = "menuItem_ImageOptions_EditAltText";
            this.menuItem_ImageOptions_EditAltText.Text = "Alternative text...";
            // 
            // menuItem_ImageOptions_Separator2
            // 
            this.menuItem_ImageOptions_Separator2.Name = "menuItem_ImageOptions_Separator2";
            // 
            // menuItem_ImageOptions_SetDefault
            // 
            this.menuItem_ImageOptions_SetDefault.Name = "menuItem_ImageOptions_SetDefault";
            this.menuItem_ImageOptions_SetDefault.Text = "Set default size...";
            // 
            // menuItem_ImageOptions_Rotate
            // 
            this.menuItem_ImageOptions_Rotate.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_ImageOptions_Rotate_Left,
            this.menuItem_ImageOptions_Rotate_Right});
            // 
            // menuItem_ImageOptions_Rotate_Left
            // 
            this.menuItem_ImageOptions_Rotate_Left.Name = "menuItem_ImageOptions_Rotate_Left";
            this.menuItem_ImageOptions_Rotate_Left.Text = "Rotate left";
            // 
            // menuItem_ImageOptions_Rotate_Right
            // 
            this.menuItem_ImageOptions_Rotate_Right.Name = "menuItem_ImageOptions_Rotate_Right";
            this.menuItem_ImageOptions_Rotate_Right.Text = "Rotate right";
            // 
            // menuItem_ImageOptions_Flip
            // 
            this.menuItem_ImageOptions_Flip.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_ImageOptions_Flip_Vertical,
            this.menuItem_ImageOptions_Flip_Horizontal});
            // 
            // menuItem_ImageOptions_Flip_Vertical
            // 
            this.menuItem_ImageOptions_Flip_Vertical.Name = "menuItem_ImageOptions_Flip_Vertical";
            this.menuItem_ImageOptions_Flip_Vertical.Text = "Flip vertically";
            // 
            // menuItem_ImageOptions_Flip_Horizontal
            // 
            this.menuItem_ImageOptions_Flip_Horizontal.Name = "menuItem_ImageOptions_Flip_Horizontal";
            this.menuItem_ImageOptions_Flip_Horizontal.Text = "Flip horizontally";
            // 
            // contextMenu_ToolStripCustomize
            // 
            this.contextMenu_ToolStripCustomize.Name = "contextMenu_ToolStripCustomize";
            this.contextMenu_ToolStripCustomize.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_RemoveButton,
            this.menuItem_AddButton,
            this.menuItem_Separator,
            this.menuItem_Customize});
            // 
            // menuItem_RemoveButton
            // 
            this.menuItem_RemoveButton.Name = "menuItem_RemoveButton";
            this.menuItem_RemoveButton.Text = "Remove button";
            // 
            // menuItem_AddButton
            // 
            this.menuItem_AddButton.Name = "menuItem_AddButton";
            this.menuItem_AddButton.Text = "Add button";
            // 
            // menuItem_Separator
            // 
            this.menuItem_Separator.Name = "menuItem_Separator";
            // 
            // menuItem_Customize
            // 
            this.menuItem_Customize.Name = "menuItem_Customize";
            this.menuItem_Customize.Text = "Customize...";
            // 
            // menuItem_Context_Table
            // 
            this.menuItem_Context_Table.Name = "menuItem_Context_Table";
            this.menuItem_Context_Table.Text = "Table";
            // 
            // menuItem_Table_Insert
            // 
            this.menuItem_Table_Insert.Name = "menuItem_Table_Insert";
            this.menuItem_Table_Insert.Text = "Insert";
            // 
            // menuItem_Table_Delete
            // 
            this.menuItem_Table_Delete.Name = "menuItem_Table_Delete";
            this.menuItem_Table_Delete.Text = "Delete";
            // 
            // menuItem_Table_Split
            // 
            this.menuItem_Table_Split.Name = "menuItem_Table_Split";
            this.menuItem_Table_Split.Text = "Split cell";
            // 
            // menuItem_Table_Align
            // 
            this.menuItem_Table_Align.Name = "menuItem_Table_Align";
            this.menuItem_Table_Align.Text = "Cell alignment";
            // 
            // menuItem_Table_Border
            // 
            this.menuItem_Table_Border.Name = "menuItem_Table_Border";
            this.menuItem_Table_Border.Text = "Borders";
            // 
            // menuItem_Context_Format
            // 
            this.menuItem_Context_Format.Name = "menuItem_Context_Format";
            this.menuItem_Context_Format.Text = "Format";
            // 
            // menuItem_Context_Format_OrderedList
            // 
            this.menuItem_Context_Format_OrderedList.Name = "menuItem_Context_Format_OrderedList";
            this.menuItem_Context_Format_OrderedList.Text = "Numbering";
            // 
            // menuItem_Context_Format_UnorderedList
            // 
            this.menuItem_Context_Format_UnorderedList.Name = "menuItem_Context_Format_UnorderedList";
            this.menuItem_Context_Format_UnorderedList.Text = "Bullets";
            // 
            // menuItem_Context_Justify
            // 
            this.menuItem_Context_Justify.Name = "menuItem_Context_Justify";
            this.menuItem_Context_Justify.Text = "Justify";
            // 
            // menuItem_Context_Insert
            // 
            this.menuItem_Context_Insert.Name = "menuItem_Context_Insert";
            this.menuItem_Context_Insert.Text = "Insert";
            // 
            // menuItem_Context_Zoom
            // 
            this.menuItem_Context_Zoom.Name = "menuItem_Context_Zoom";
            this.menuItem_Context_Zoom.Text = "Zoom";
            // 
            // menuItem_ImageOptions_Rotate
            // 
            this.menuItem_ImageOptions_Rotate.Name = "menuItem_ImageOptions_Rotate";
            this.menuItem_ImageOptions_Rotate.Text = "Rotate";
            // 
            // menuItem_ImageOptions_Flip
            // 
            this.menuItem_ImageOptions_Flip.Name = "menuItem_ImageOptions_Flip";
            this.menuItem_ImageOptions_Flip.Text = "Flip";
            // 
            // event handlers
            // 
            this.htmlEditorBrowser.TextFormatChanged += this.htmlEditor_TextFormatChanged;
            this.htmlEditorBrowser.LinkUrlNeeded += this.htmlEditor_LinkUrlNeeded;
            this.htmlEditorBrowser.SelectionChanged += this.htmlEditor_SelectionChanged;
            this.stripButton_Cut.Click += this.stripButtonCut_Click;
            this.menuItem_Context_Cut.Click += this.menuTextCut_Click;
            this.stripButton_Copy.Click += this.stripButtonCopy_Click;
            this.menuItem_Context_Copy.Click += this.menuTextCopy_Click;
            this.stripButton_Paste.Click += this.stripButtonPaste_Click;
            this.menuItem_Context_Paste.Click += this.menuTextPaste_Click;
            this.menuItem_Context_PasteAsText.Click += this.menuTextPastePlain_Click;
            this.menuItem_Context_PasteAsQuote.Click += this.menuTextPasteQuote_Click;
            this.stripButton_Undo.Click += this.stripButtonUndo_Click;
            this.menuItem_Context_UndoTyping.Click += this.menuTextUndo_Click;
            this.stripButton_Redo.Click += this.stripButtonRedo_Click;
            this.menuItem_Context_RedoTyping.Click += this.menuTextRedo_Click;
            this.menuItem_Context_SelectAll.Click += this.menuTextSelectAll_Click;
            this.stripButton_Bold.Click += this.stripButtonBold_Click;
            this.menuItem_Context_Format_Bold.Click += this.menuTextFontBold_Click;
            this.stripButton_Italic.Click += this.stripButtonItalic_Click;
            this.menuItem_Context_Format_Italic.Click += this.menuTextFontItalic_Click;
            this.stripButton_Underline.Click += this.stripButtonUnderline_Click;
            this.stripButton_Strikeout.Click += this.stripButtonStrikeout_Click;
            this.menuItem_Context_Format_Underline.Click += this.menuTextFontUnderline_Click;
            this.menuItem_Context_Justify_Left.Click += this.menuJustifyLeft_Click;
            this.menuItem_Context_Justify_Center.Click += this.menuJustifyCenter_Click;
            this.menuItem_Context_Justify_Right.Click += this.menuJustifyRight_Click;
            this.menuItem_Context_Justify_BothSides.Click += this.menuJustifyBothSides_Click;
            this.menuItem_Context_Format_RemoveIndent.Click += this.menuTextFontOutdent_Click;
            this.stripButton_Outdent.Click += this.stripButton_Outdent_Click;
            this.stripButton_TextAlign.Click += this.stripButton_TextAlign_Click;
            this.menuItem_Context_Format_InsertIndent.Click += this.menuTextFontIndent_Click;
            this.stripButton_Indent.Click += this.stripButton_Indent_Click;
            this.stripButton_OrderedList.DropDownItemClicked += this.stripButton_OrderedList_DropDownItemClicked;
            this.menuItem_Context_Format_OrderedList.DropDownItemClicked += this.menuItem_Context_Format_OrderedList_DropDownItemClicked;
            this.menuItem_Context_Format_OrderedList.Click += this.menuTextFontListOrdered_Click;
            this.stripButton_OrderedList.Click += this.stripButton_OrderedList_Click;
            this.stripButton_UnorderedList.DropDownItemClicked += this.stripButton_UnorderedList_DropDownItemClicked;
            this.menuItem_Context_Format_UnorderedList.DropDownItemClicked += this.menuItem_Context_Format_UnorderedList_DropDownItemClicked;
            this.menuItem_Context_Format_UnorderedList.Click += this.menuTextFontListUnordered_Click;
            this.stripButton_UnorderedList.Click += this.stripButton_UnorderedList_Click;
            this.stripButton_Font.SelectedFontChanged += this.stripButton_Font_SelectedFontChanged;
            this.stripButton_Font.SelectedFontSizeChanged += this.stripButton_Font_SelectedFontSizeChanged;
            this.stripButton_Font.SelectedTextBackColorChanged += this.stripButton_Font_SelectedTextBackColorChanged;
            this.stripButton_Font.SelectedTextColorChanged += this.stripButton_Font_SelectedTextColorChanged;
            this.menuItem_Context_Insert_Line.Click += this.menuInsertLine_Click;
            this.menuItem_Context_Insert_Table.Click += this.menuInsertTable_Click;
            this.stripButton_InsertTable.TableSizeSelected += this.stripButton_InsertTable_TableSizeSelected;
            this.stripButton_InsertTable.InsertTableNeeded += this.stripButton_InsertTable_InsertTableNeeded;
            this.menuItem_Context_Format_FontDialog.Click += this.menuTextFontDialog_Click;
            this.menuItem_Context_Format_FontColor.Click += this.menuTextFontColor_Click;
            this.stripButton_RemoveFormat.Click += this.stripButton_RemoveFormat_Click;
            this.stripButton_LeftToRight.Click += this.stripButton_LeftToRight_Click;
            this.stripButton_RightToLeft.Click += this.stripButton_RightToLeft_Click;
            this.menuItem_Context_Insert_Image.Click += this.menuInsertImage_Click;
            this.stripButton_InsertImage.Click += this.stripButton_InsertImage_Click;
            this.stripButton_InsertLink.Click += this.stripButton_InsertLink_Click;
            this.menuItem_Context_Insert_Link.Click += this.menuInsertLink_Click;
            this.menuItem_Context_EditLink.Click += this.menuItem_Context_EditLink_Click;
            this.menuItem_Context_OpenLink.Click += this.menuItem_Context_OpenLink_Click;
            this.menuItem_Context_CopyLink.Click += this.menuItem_Context_CopyLink_Click;
            this.menuItem_Context_RemoveLink.Click += this.menuItem_Context_RemoveLink_Click;
            this.menuItem_Context_Insert_Symbol.Click += this.symbolToolStripMenuItem_Click;
            this.stripButton_InsertSymbol.Click += this.stripButton_InsertSymbol_Click;
            this.stripButton_InsertVariable.Click += this.stripButton_InsertVariable_Click;
            this.stripButton_InsertPlaceholder.Click += this.stripButton_InsertPlaceholder_Click;
            this.stripButton_AddMention.Click += this.stripButton_AddMention_Click;
            this.menuItem_Context_EditSource.Click += this.menuEditHtml_Click;
            this.menuItem_Context_Insert_DateAndTime.Click += this.dateAndTimeToolStripMenuItem_Click;
            this.menuItem_Context_Insert_File.Click += this.fileToolStripMenuItem_Click;
            this.menuItem_Context_Insert_ImageAsLink.Click += this.imageAsLinkToolStripMenuItem_Click;
            this.menuItem_Context_Insert_Text.Click += this.menuInsertText_Click;
            this.menuItem_Context_Insert_Html.Click += this.menuInsertHtml_Click;
            this.menuItem_Context_Insert_Variable.Click += this.menuInsertVariable_Click;
            this.menuItem_Context_Insert_Placeholder.Click += this.menuInsertPlaceholder_Click;
            this.menuItem_Context_Format_Normal.Click += this.menuTextFontNormal_Click;
            this.menuItem_Context_Format_Superscript.Click += this.menuTextFontSuperscript_Click;
            this.menuItem_Context_Format_Subscript.Click += this.menuTextFontSubscript_Click;
            this.menuItem_Context_Format_Strikeout.Click += this.menuTextFontStrikeout_Click;
            this.menuItem_Context_Format_FontIncrease.Click += this.menuTextFontIncrease_Click;
            this.menuItem_Context_Format_FontDecrease.Click += this.menuTextFontDecrease_Click;
            this.menuItem_Context_AddToDictionary.Click += this.menuAddToDictionary_Click;
            this.menuItem_Context_RemoveFromDictionary.Click += this.menuRemoveFromDictionary_Click;
            this.stripButton_TextAlign.DropDownItemClicked += this.stripButton_TextAlign_DropDownItemClicked;
            this.stripButton_Emoticons.EmoticonSelected += this.stripButton_Emoticons_EmoticonSelected;
            this.stripButton_Emoticons.ItemSelected += this.stripButton_Emoticons_ItemSelected;
            this.stripButton_PaintFormat.Click += this.stripButton_PaintFormat_Click;
            this.buttonImageOptions.DropDownOpening += this.buttonImageOptions_DropDownOpening;
            this.menuItem_ImageOptions_Small.Click += this.menuItem_ImageOptions_Small_Click;
            this.menuItem_ImageOptions_Medium.Click += this.menuItem_ImageOptions_Medium_Click;
            this.menuItem_ImageOptions_Large.Click += this.menuItem_ImageOptions_Large_Click;
            this.menuItem_ImageOptions_Original.Click += this.menuItem_ImageOptions_Original_Click;
            this.menuItem_ImageOptions_Custom.Click += this.menuItem_ImageOptions_Custom_Click;
            this.menuItem_ImageOptions_Rotate_Left.Click += this.menuItem_ImageOptions_Rotate_Left_Click;
            this.menuItem_ImageOptions_Rotate_Right.Click += this.menuItem_ImageOptions_Rotate_Right_Click;
            this.menuItem_ImageOptions_Flip_Vertical.Click += this.menuItem_ImageOptions_Flip_Vertical_Click;
            this.menuItem_ImageOptions_Flip_Horizontal.Click += this.menuItem_ImageOptions_Flip_Horizontal_Click;
            this.menuItem_ImageOptions_EditAltText.Click += this.menuItem_ImageOptions_EditAltText_Click;
            this.menuItem_ImageOptions_SetDefault.Click += this.menuItem_ImageOptions_SetDefault_Click;
            this.toolStrip_Edit.Paint += this.toolStrip_Edit_Paint;
            this.toolStrip_buttons.Paint += this.toolStrip_buttons_Paint;
            this.toolStrip_Edit.BeforeContextMenuOpen += this.toolStrip_Edit_BeforeContextMenuOpen;
            this.menuItem_AddButton.DropDownItemClicked += this.menuItem_AddButton_DropDownItemClicked;
            this.menuItem_RemoveButton.Click += this.menuItem_RemoveButton_Click;
            this.menuItem_Customize.Click += this.menuItem_Customize_Click;
            this.stripButton_Customize.Click += this.stripButton_Customize_Click;
            this.buttonPaste.FormatSelected += this.buttonPaste_FormatSelected;
            this.buttonPaste.SettingDefaultOptionNeeded += this.ButtonPaste_SettingDefaultOptionNeeded;
            this.stripButton_Spellcheck.DropDownOpening += this.stripButton_Spellcheck_DropDownOpening;
            this.menuItem_Context_Translate.Click += this.menuItem_Context_Translate_Click;
            this.menuItem_Context_ZoomIncrease.Click += this.menuItem_Context_ZoomIncrease_Click;
            this.menuItem_Context_ZoomDecrease.Click += this.menuItem_Context_ZoomDecrease_Click;
            this.menuItem_Context_ZoomOriginal.Click += this.menuItem_Context_ZoomOriginal_Click;
            this.menuItem_Context_Table_Properties.Click += this.menuItem_Context_Table_Properties_Click;
            this.menuItem_Table_Insert_RowAbove.Click += this.menuItem_Table_Insert_RowAbove_Click;
            this.menuItem_Table_Insert_RowBelow.Click += this.menuItem_Table_Insert_RowBelow_Click;
            this.menuItem_Table_Insert_ColumnLeft.Click += this.menuItem_Table_Insert_ColumnLeft_Click;
            this.menuItem_Table_Insert_ColumnRight.Click += this.menuItem_Table_Insert_ColumnRight_Click;
            this.menuItem_Table_Delete_Rows.Click += this.menuItem_Table_Delete_Rows_Click;
            this.menuItem_Table_Delete_Columns.Click += this.menuItem_Table_Delete_Columns_Click;
            this.menuItem_Table_Delete_Table.Click += this.menuItem_Table_Delete_Table_Click;
            this.menuItem_Table_Border.DropDownItemClicked += this.menuItem_Table_Border_DropDownItemClicked;
            this.menuItem_Table_Align.DropDownItemClicked += this.menuItem_Table_Align_DropDownItemClicked;
            this.menuItem_Table_Shading.ColorChanged += this.menuItem_Table_Shading_ColorChanged;
            this.menuItem_Table_Split_Horizontally.Click += this.menuItem_Table_Split_Horizontally_Click;
            this.menuItem_Table_Split_Vertically.Click += this.menuItem_Table_Split_Vertically_Click;
            this.menuItem_Table_Merge.Click += this.menuItem_Table_Merge_Click;
            // 
            // ControlHtmlEditor
            // 
            this.Controls.Add(this.buttonPaste);
            this.Controls.Add(this.buttonImageOptions);
            this.Controls.Add(this.tableLayoutPanelEx1);
            this.Name = "ControlHtmlEditor";
            this.Size = new System.Drawing.Size(600, 400);
            this.contextMenuStrip.ResumeLayout(false);
            this.contextMenu_ToolStripCustomize.ResumeLayout(false);
            this.tableLayoutPanelEx1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
