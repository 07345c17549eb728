/*
 * Keeps the editor's toolbars and context menus in step with the browser-hosted document, and runs
 * the commands they trigger. Most browser queries answer through callbacks, so results that touch
 * controls are marshalled back to the UI thread before use. The right-clicked toolbar item is
 * stored in contextMenu_ToolStripCustomize.Tag when the menu opens, and the add and remove
 * handlers read it from there. Toolbar items are never deleted: their Position flips between
 * Toolbar and None. The spell-check dialog is single-instance through spellCheckForm, and
 * spellCheckFormClosing lets its close run in two passes so the corrected HTML is copied back
 * first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Transactions;
using System.Windows.Forms;

using MailClient.Common.UI;
using MailClient.Common.UI.ContextAction;
using MailClient.Common.UI.Controls;
using MailClient.Common.UI.Controls.ControlToolStrip;
using MailClient.Common.UI.Controls.CefWebBrowserEx;
using MailClient.Common.UI.Themes;

using MailClient.Mail;
using MailClient.QuickActions;
using MailClient.UI.ContextAction;
using MailClient.UI.Controls.ToolStripButtons;
using MailClient.UI.Forms;

using MailClient.Dictionaries;

using MailClient.Attachments;
using MailClient.Interop;

using MailClient.Protocols.AI;
using MailClient.Protocols.AI.Approval;

using Xilium.CefGlue;
using HtmlEditorControl;
using HtmlEditorControl.Util;
using MailClient.UI.Forms.UISettings;
using MailClient.Settings;
using System.Drawing.Imaging;

using MessageBox = MailClient.Common.UI.MessageBox;
using ToolStripItem = System.Windows.Forms.ToolStripItem;


namespace MailClient.UI.Controls
{
	public partial class ControlHtmlEditor : UserControl, IRoundedCornersControl, IInputControl
	{
		#region Private Methods

		#region Show - Hide Picture Buttons

		/// <summary>
		/// Places the floating image-options button next to the selected node. The node's bounds
		/// come from a page script that is called only if it is defined. The placement choice: if
		/// the node is more than twice the button's width or height, the button sits at the node's
		/// top edge, otherwise just below it. For example, with a 24x24 button, a 100x30 image puts
		/// it at the top, while a 40x20 image puts it at top plus 20.
		/// </summary>
		private void updateImageButtonPosition()
		{
			// hideImagePopup clears Enabled, so a hidden popup also stops these browser round
			// trips.
			if (!buttonImageOptions.Enabled)
				return;

			// Get position
			const String px = "if (typeof(getSelectedNodeBounds) !== 'undefined') getSelectedNodeBounds();";
			WebBrowser.EvaluateJavaScript(px, message =>
			{
				using (CefListValue b = message.Arguments)
				using (CefListValue m = b.GetList(0))
				{
					// A missing list means the script returned no bounds, and the button keeps its
					// current state.
					if (m == null) return;

					// Convert browser positions from points to px depending on DPI
					var f = ScaleUtils.GetScaleFactor(this);
					int xl = ScaleUtils.Scale(f, m.GetInt(0));
					int yt = ScaleUtils.Scale(f, m.GetInt(1));
					int w = ScaleUtils.Scale(f, m.GetInt(2));
					int h = ScaleUtils.Scale(f, m.GetInt(3));

					// Bounds are relative to the browser control, so its offset within this
					// control is added.
					int x = xl + WebBrowser.Left;
					int y = w > 2 * buttonImageOptions.Width || h > 2 * buttonImageOptions.Height ? yt : yt + h;
					y += WebBrowser.Top;

					// A node scrolled up under the edit toolbar would put the button over the
					// toolbar, so the button is hidden then.
					buttonImageOptions.Visible = y > toolStrip_Edit.Bottom;

					// Set location
					buttonImageOptions.Location = new Point(x, y);
				}
			});
		}

		private void hidePastePopup()
		{
			buttonPaste.Visible = buttonPaste.Enabled = false;
		}

		private void hideImagePopup()
		{
			buttonImageOptions.Visible = buttonImageOptions.Enabled = false;
		}

		#endregion

		#region Toolstrip Updates

		/// <summary>
		/// Selection changed.
		/// </summary>
		private void htmlEditor_SelectionChanged(object sender, EventArgs e)
		{
			updateToolStripBySelection();
		}

		/// <summary>
		/// Updates toolbar according to style.
		/// </summary>
		private void updateToolStripBySelection()
		{
			// Three queries are chained so that font, colour and list results are all captured
			// before the single marshalled UI update runs.
			htmlEditorBrowser.GetFontAttributes(prop =>
			{
				htmlEditorBrowser.GetFontColor((textClr, backClr) =>
				{
					htmlEditorBrowser.GetListAttributes(listType => Marshalling.SafeBeginInvoke(this, () =>
					{
						// Example: 'Tahoma, "Microsoft Sans Serif", sans' gives a comma at 6 and
						// becomes Tahoma, while '"Segoe UI"' has no comma and only loses its
						// double quotes. A comma at index 0 leaves the name unsliced.
						ReadOnlySpan<char> fontName = prop.Name.AsSpan();

						//Assuming comma separated font name
						int i = fontName.IndexOf(',');

						//We found match
						if (i > 0)
						{
							// Get font name for example
							// Tahoma, "Microsoft Sans Serif", sans;
							// if contains comma, get only first entry

							// Slice up to index of comma
							// trim delimiters
							fontName = fontName[..i].Trim(" '");
						}
						// trim quotes
						fontName = fontName.Trim('"');

						stripButton_Font.SelectedFont = fontName.ToString();

						// A zero point size leaves the size box showing its previous value.
						if (prop.RealSizePoint != 0)
						{
							// Sizes are rounded to one decimal in the UI's unit. If the browser
							// already reports that unit, its value is used as is. A UI in points
							// takes the point size. Otherwise points are converted at 96/72, so
							// 12pt shows as 16.
							if (CommonUIUtils.UIFontUnit == prop.RealSizeUnit)
							{
								stripButton_Font.FontSize = (float)Math.Round(prop.RealSize * 10.0f) / 10.0f;
							}
							else if (CommonUIUtils.UIFontUnit == GraphicsUnit.Point)
							{
								stripButton_Font.FontSize = (float)Math.Round(prop.RealSizePoint * 10.0f) / 10.0f;
							}
							else
							{
								stripButton_Font.FontSize = (float)Math.Round(prop.RealSizePoint * 96.0f / 72.0f * 10.0f) / 10.0f;
							}
						}

						stripButton_Bold.Checked = prop.Bold;
						stripButton_Italic.Checked = prop.Italic;
						stripButton_Underline.Checked = prop.Underline;
						stripButton_Strikeout.Checked = prop.Strikeout;

						stripButton_Font.TextColor = textClr;
						stripButton_Font.BackgroundColor = backClr;

						stripButton_LeftToRight.Checked = prop.Direction == HtmlTextDirection.LeftToRight;
						stripButton_RightToLeft.Checked = prop.Direction == HtmlTextDirection.RightToLeft;

						menuItem_TextAlign_Left.Checked = prop.TextAlignment == HtmlTextAlignment.Left;
						menuItem_TextAlign_Center.Checked = prop.TextAlignment == HtmlTextAlignment.Center;
						menuItem_TextAlign_Right.Checked = prop.TextAlignment == HtmlTextAlignment.Right;
						menuItem_TextAlign_Justify.Checked = prop.TextAlignment == HtmlTextAlignment.Justify;

						// Runs after all four alignment items have their checked state set.
						setTextAlignButton();
						setCheckedListType(listType);
					}));
				});
			});
		}

		/// <summary>
		/// Checks the list-style items, in both toolbar drop-downs and both context submenus, whose
		/// string Tag equals listType, and unchecks the rest. Separators fail the menu-item test
		/// and are skipped. A null listType matches items whose Tag is not a string.
		/// </summary>
		private void setCheckedListType(string listType)
		{
			var items = new List<ToolStripItem>();
			items.AddRange(stripButton_OrderedList.DropDownItems.Cast<ToolStripItem>());
			items.AddRange(stripButton_UnorderedList.DropDownItems.Cast<ToolStripItem>());
			items.AddRange(menuItem_Context_Format_OrderedList.DropDownItems.Cast<ToolStripItem>());
			items.AddRange(menuItem_Context_Format_UnorderedList.DropDownItems.Cast<ToolStripItem>());

			foreach (var stripItem in items)
			{
				if (stripItem is ToolStripMenuItem mi)
				{
					mi.Checked = mi.Tag as string == listType;
				}
			}
		}

		/// <summary>
		/// Draws a one-pixel line in the theme's LightLine colour along the strip's last row,
		/// across this control's whole width.
		/// </summary>
		private void toolStrip_Edit_Paint(object sender, PaintEventArgs e)
		{
			// Bottom Outline
			using (var linePen = new Pen(ThemeManager.Instance.GetActiveTheme(this).LightLine))
				e.Graphics.DrawLine(linePen, 0, toolStrip_Edit.Height - 1, Width, toolStrip_Edit.Height - 1);
		}

		private void toolStrip_buttons_Paint(object sender, PaintEventArgs e)
		{
			// Bottom Outline
			using (var linePen = new Pen(ThemeManager.Instance.GetActiveTheme(this).LightLine))
				e.Graphics.DrawLine(linePen, 0, toolStrip_buttons.Height - 1, Width, toolStrip_buttons.Height - 1);
		}

		/// <summary>
		/// Gives handlers of ToolBarEditContextMenuOpening a chance to disable Remove before the
		/// menu is built. The clicked item goes into the menu's Tag for the add and remove
		/// handlers. Remove shows only for a real button, so separators, the More button and empty
		/// space don't get it.
		/// </summary>
		private void toolStrip_Edit_BeforeContextMenuOpen(object sender, ControlToolStrip.BeforeContextMenuOpenEventArgs e)
		{
			// Configure
			var args = new ToolBarEditContextMenuOpeningEventArgs(e.SelectedItem);
			ToolBarEditContextMenuOpening?.Invoke(this, args);

			contextMenu_ToolStripCustomize.Tag = e.SelectedItem;
			menuItem_RemoveButton.Visible = e.SelectedItem != null && !(e.SelectedItem is MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStripSeparator) && !toolStrip_Edit.IsMoreButton(e.SelectedItem as ControlToolStripButton);
			menuItem_RemoveButton.Enabled = args.RemoveButtonEnabled;

			menuItem_Context_PasteAsQuote.Visible = ShowPasteAsQuote;

			// Populate items
			menuItem_AddButton.DropDownItems.Clear();
			// Items with Position None are off the toolbar, so only those that may always appear
			// are offered for adding.
			foreach (var item in Toolbar.GetGroupedItems().Where(item => item.Position == ToolStripItemPosition.None && item.Visibility == ToolStripItemVisibility.Always))
			{
				if (item.GroupKey == "customize")
					continue;

				// Separator
				if (item is MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStripSeparator)
				{
					// Skipping separators until a real item is added keeps the submenu from
					// starting with one.
					if (menuItem_AddButton.DropDownItems.Count == 0)
						continue;

					var menuItemSep = new ToolStripSeparator();
					menuItemSep.Tag = item;
					menuItem_AddButton.DropDownItems.Add(menuItemSep);
					continue;
				}

				// Item
				var menuItemIt = new ToolStripMenuItemEx(!string.IsNullOrEmpty(item.DisplayText) ? item.DisplayText : item.Text);
				var menuItemIt_Cont = item as ControlToolStripButton;
				if (menuItemIt_Cont != null)
				{
					menuItemIt.ImageList = menuItemIt_Cont.ImageList;
				}
				// The Tag links each entry back to its toolbar item for
				// menuItem_AddButton_DropDownItemClicked.
				menuItemIt.Tag = item;
				menuItem_AddButton.DropDownItems.Add(menuItemIt);
			}

			bool stripsVisible;
			ToolStripItemVisibility stripsVis;
			// The customize button and menu entries appear only when something handles
			// ToolBarCustomizeNeeded.
			if (ToolBarCustomizeNeeded != null)
			{
				stripsVis = ToolStripItemVisibility.Always;
				stripsVisible = true;
			}
			else
			{
				stripsVis = ToolStripItemVisibility.Never;
				stripsVisible = false;
			}

			stripSeparator_Customize.Visible = stripsVisible;
			stripButton_Customize.Visible = stripsVisible;
			menuItem_Customize.Visible = menuItem_Separator.Visible = stripsVisible;
			stripSeparator_Customize.Visibility = stripButton_Customize.Visibility = stripsVis;

			menuItem_AddButton.Enabled = menuItem_AddButton.DropDownItems.Count > 0;
		}

		/// <summary>
		/// Moves the chosen item within Toolbar.Items and marks it shown. Both indexes are taken
		/// before removal. If the chosen item came earlier in the list than the right-clicked one,
		/// it ends up after that item. Example: in [A, B, C], right-clicking C and adding A gives
		/// [B, C, A]. If it came later, it lands just before the right-clicked item.
		/// </summary>
		private void menuItem_AddButton_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// Separator
			if (e.ClickedItem is ToolStripSeparator)
				return;

			// Unbox item
			object tag = e.ClickedItem?.Tag;
			var item = tag as MailClient.Common.UI.Controls.ControlToolStrip.ToolStripItem;
			if (item != null)
			{
				// Find last item
				var currItem = contextMenu_ToolStripCustomize.Tag as MailClient.Common.UI.Controls.ControlToolStrip.ToolStripItem;
				var currIndex = Toolbar.Items.IndexOf(currItem);
				var itemIndex = Toolbar.Items.IndexOf(item);

				Toolbar.SuspendLayout();
				Toolbar.Items.RemoveAt(itemIndex);
				if (currIndex >= 0)
				{
					Toolbar.Items.Insert(currIndex, item);
				}
				else
				{
					// With no right-clicked item, a grouped item goes beside the last on-toolbar
					// separator of its group. sectionIndex is read after removal while itemIndex
					// is the old slot. So the item lands right after the separator when the
					// separator preceded it, and right before it otherwise.
					if (!string.IsNullOrEmpty(item.GroupKey))
					{
						var lastInGroup = Toolbar.Items.LastOrDefault(i => i is ControlToolStripSeparator && i.GroupKey == item.GroupKey && i.Position == ToolStripItemPosition.Toolbar);
						if (lastInGroup != null)
						{
							// Determine section
							var sectionIndex = Toolbar.Items.IndexOf(lastInGroup);
							if (sectionIndex < itemIndex)
							{
								Toolbar.Items.Insert(sectionIndex + 1, item);
							}
							else
							{
								Toolbar.Items.Insert(sectionIndex, item);
							}
						}
						else
						{
							Toolbar.Items.Add(item);
						}
					}
					else
					{
						Toolbar.Items.Add(item);
					}
				}

				// Position, not list membership, decides whether the item is on the toolbar.
				// Layout is resumed and forced so the new item appears at once, and ToolBarChanged
				// lets the host react.
				item.Position = ToolStripItemPosition.Toolbar;
				Toolbar.ResumeLayout();
				Toolbar.PerformLayout();
				if (ToolBarChanged != null)
					ToolBarChanged(this, e);
			}
		}

		/// <summary>
		/// Only sets Position to None, and the item stays in Toolbar.Items. That is how the Add
		/// Button submenu finds it again. Relies on the Tag set when the menu opened.
		/// </summary>
		private void menuItem_RemoveButton_Click(object sender, EventArgs e)
		{
			var item = contextMenu_ToolStripCustomize.Tag as MailClient.Common.UI.Controls.ControlToolStrip.ToolStripItem;
			if (item != null)
			{
				item.Position = ToolStripItemPosition.None;
				if (ToolBarChanged != null)
					ToolBarChanged(this, e);
			}
		}

		private void menuItem_Customize_Click(object sender, EventArgs e)
		{
			if (ToolBarCustomizeNeeded != null)
				ToolBarCustomizeNeeded(this, e);
		}

		private void stripButton_Customize_Click(object sender, EventArgs e)
		{
			if (ToolBarCustomizeNeeded != null)
				ToolBarCustomizeNeeded(this, e);
		}

		private void buttonPaste_FormatSelected(object sender, ControlToolStripButtonPasteOptions.FormatSelectedEventArgs e)
		{
			Paste_FormatSelected(e.Format);
		}

		/// <summary>
		/// With cleanup, the paste that already happened is undone and cleaned up, then redone in
		/// the chosen format. This is how the paste-options popup switches format after the fact.
		/// </summary>
		private void Paste_FormatSelected(PasteFormat format, bool cleanup = true)
		{
			if (cleanup)
			{
				htmlEditorBrowser.Undo();
				htmlEditorBrowser.Cleanup();
			}

			try
			{
				if (format == PasteFormat.Rtf)
				{
					// Paste with formatting
					pasteFormatted(false, false);
				}
				else if (format == PasteFormat.PlainText)
				{
					pastePlain(false, false);
				}
				else if (format == PasteFormat.Image)
				{
					pasteImage();
				}
				else if (format == PasteFormat.DefaultPaste)
				{
					// Paste in default implemented format (supporting part)
					var dataObject = Clipboard.GetDataObject();
					if (dataObject == null)
						return;

					bool html = dataObject.GetDataPresent(DataFormats.Html);
					bool rtf = dataObject.GetDataPresent(DataFormats.Rtf);
					bool text = dataObject.GetDataPresent(DataFormats.Text);

					if (html || rtf)
						pasteFormatted(false, true);
					else if (text)
						pastePlain(false, true);
				}
			}
			catch (ExternalException)
			{
				// The clipboard is being used by another application
				MessageBox.Show(Resources.UI.Forms.PasteOperationFailed, Resources.UI.Forms.PasteFailed, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Hides the paste popup before opening the UI settings under the key "Compose".
		/// </summary>
		private void ButtonPaste_SettingDefaultOptionNeeded(object sender, EventArgs e)
		{
			// Hide
			hidePastePopup();

			UISettingsManager.ShowSettings("Compose");
		}

		/// <summary>
		/// The language list is rebuilt on every opening. A menu-item sender is filled directly,
		/// anything else fills stripButton_Spellcheck. Without a handler the drop-down stays empty.
		/// </summary>
		private void stripButton_Spellcheck_DropDownOpening(object sender, CancelEventArgs e)
		{
			if (sender is ToolStripMenuItem mi)
			{
				mi.DropDownItems.Clear();

				if (spellCheckerHandler != null)
				{
					spellCheckerHandler.CreateContextMenu(mi.DropDownItems);
				}
			}
			else
			{
				stripButton_Spellcheck.DropDownItems.Clear();

				if (spellCheckerHandler != null)
				{
					spellCheckerHandler.CreateContextMenu(stripButton_Spellcheck.DropDownItems);
				}
			}
		}

		#endregion

		#region Context Menu - Spellcheck

		/// <summary>
		/// Rebuilds the language submenu and syncs the automatic-check tick each time, then asks
		/// the browser for the selected text, passing cxr.
		/// </summary>
		private void ContextMenuStrip_Opening(object sender, CancelEventArgs e)
		{
			menuItem_Context_SpellCheckLanguage.DropDownItems.Clear();

			if (spellCheckerHandler != null)
			{
				spellCheckerHandler.CreateContextMenu(menuItem_Context_SpellCheckLanguage.DropDownItems);
			}

			menuItem_Context_UseAutomaticSpellCheck.Checked = documentSpellChecker.Active;

			// Set spell check combo item

			WebBrowser.GetSelectedText(cxr);
		}

		/// <summary>
		/// Sets the opposite of the current tick. The tick is refreshed from documentSpellChecker
		/// the next time the menu opens.
		/// </summary>
		private void UseAutomaticSpellCheckMenuItem_Click(object sender, EventArgs e)
		{
			SpellCheckerActive = !menuItem_Context_UseAutomaticSpellCheck.Checked;
		}

		private void CheckSpellingMenuItem_Click(object sender, EventArgs e)
		{
			ShowSpellCheckForm();
		}

		private void NextMisspelledToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SpellChecker.MarkNextMisspelling();
		}

		private void MarkAllMisspelledToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SpellChecker.MarkAllMisspellings();
		}

		/// <summary>
		/// On macOS, holding Alt rechecks inline instead of opening the dialog. An open dialog is
		/// brought forward, so only one exists at a time. Otherwise the checker is resolved first
		/// and the cleaned document HTML is fetched, and the dialog is then built on the UI thread.
		/// </summary>
		public void ShowSpellCheckForm()
		{
			if (OperatingSystem.IsMacOS() && (ModifierKeys & Keys.Alt) != 0)
			{
				documentSpellChecker.Recheck();
			}
			else if (spellCheckForm != null)
			{
				// The form is already opened!
				spellCheckForm.Activate();
			}
			else
			{
				try
				{
					// When the document has no checker yet, the e-mail spell-check settings
					// provide one (here, so that a missing dictionary is caught below).
					var spellChecker = documentSpellChecker.SpellChecker ?? SpellCheckerSettings.EmailSettings.GetSpellChecker();
					WebBrowser.GetCleanedDocumentHtml(innerHtml => Marshalling.SafeBeginInvoke(this, () =>
					{
						// Reset for each new dialog so its first OK close takes the copy-back path
						// in spellCheck_FormClosing.
						spellCheckFormClosing = false;
						spellCheckForm = new FormSpellCheck(spellChecker, innerHtml);
						spellCheckForm.Show(this);
						spellCheckForm.FormClosed += spellCheck_FormClosed;
						spellCheckForm.FormClosing += spellCheck_FormClosing;
					}));

				}
				catch (FileNotFoundException fie)
				{
					spellCheckForm = null;
					MessageBox.Show(this, string.Format(Resources.UI.Forms.SpellCheckDictionaryNotFound, fie.Message), Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
		}

		/// <summary>
		/// Two-pass close. On the first OK close the close is cancelled and the corrected HTML is
		/// fetched and written into the editor. The flag is then set and Close is called again,
		/// which goes to the else branch and rechecks a second time. Any other result only
		/// rechecks.
		/// </summary>
		private void spellCheck_FormClosing(object sender, FormClosingEventArgs e)
		{
			var form = (FormSpellCheck)sender;

			if (form.DialogResult == DialogResult.OK && !spellCheckFormClosing)
			{
				e.Cancel = true;

				form.GetInnerHtml(html =>
				{
					WebBrowser.SetInnerHtml(html);
					RecheckSpelling();

					spellCheckFormClosing = true;
					form.Close();
				});
			}
			else
			{
				RecheckSpelling();
			}
		}

		/// <summary>
		/// Rechecks only when automatic checking is on, so a disabled checker is not woken.
		/// </summary>
		public void RecheckSpelling()
		{
			if (documentSpellChecker.Active)
				documentSpellChecker.Recheck();
		}

		/// <summary>
		/// Clearing the field lets ShowSpellCheckForm create a fresh dialog next time.
		/// </summary>
		private void spellCheck_FormClosed(object sender, FormClosedEventArgs e)
		{
			spellCheckForm = null;
		}

		private void spellCheckerHandler_SpellCheckerNeedsUpdate(object sender, EventArgs e)
		{
			setSpellCheck();
		}

		private void spellCheckerHandler_SpellCheckerChanged(object sender, EventArgs e)
		{
			setSpellCheck();
		}

		/// <summary>
		/// Applies the handler's current settings in three independent steps.
		/// </summary>
		private void setSpellCheck()
		{
			try
			{
				// If GetSpellChecker throws, the assignment never happens and the previous checker
				// stays.
				documentSpellChecker.SpellChecker = spellCheckerHandler.SpellCheckerSettings.GetSpellChecker();
			}
			catch (FileNotFoundException)
			{
				// No dictionary is installed: the editor checks no spelling.
			}

			try
			{
				// The browser's own spell-check language is the two-letter ISO code, so de-DE
				// gives "de". Names starting with sr-Latn map to "en". Any failure, such as a bad
				// culture string, leaves the browser language unchanged.
				var ci = new CultureInfo(spellCheckerHandler.SpellCheckerSettings.ActiveSetting.FilePair.CultureString);
				var cultureSpell = ci.TwoLetterISOLanguageName;

				// special for sr-Latn cultures ...
				if (ci.Name.StartsWith("sr-Latn"))
					cultureSpell = "en";

				WebBrowser.SpellCheckLanguage = cultureSpell;
			}
			catch
			{
				// ignore
			}

			// Keeps an open dialog on the same checker as the document.
			if (spellCheckForm != null)
			{
				spellCheckForm.SetSpellChecker(documentSpellChecker.SpellChecker);
			}
		}

		#endregion

		#region Context Menu - Zoom

		// Context Menu - Toogle Translate
		private void menuItem_Context_Translate_Click(object sender, EventArgs e)
		{
			UIUtils.ShowTranslateDialog(WebBrowser, true);
		}

		// Context Menu - Zoom Increase
		private void menuItem_Context_ZoomIncrease_Click(object sender, EventArgs e)
		{
			WebBrowser.ZoomIn();
		}

		// Context Menu - Zoom Decrease
		private void menuItem_Context_ZoomDecrease_Click(object sender, EventArgs e)
		{
			WebBrowser.ZoomOut();
		}

		// Context Menu - Zoom Original
		private void menuItem_Context_ZoomOriginal_Click(object sender, EventArgs e)
		{
			WebBrowser.ZoomOriginal();
		}

		#endregion

		#region Context Menu - Tables

		/// <summary>
		/// Each table command raises OnFormattingApplied after the browser call, except deleting a
		/// whole table and toggling borders.
		/// </summary>
		private void menuItem_Context_Table_Properties_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.InsertOrEditTable();
			OnFormattingApplied(this, e);
		}

		private void menuItem_Table_Insert_RowAbove_Click(object sender, EventArgs e)
		{
			// The row-above item passes false and row-below passes true. The column and split
			// handlers follow the same pattern.
			htmlEditorBrowser.InsertTableRow(false);
			OnFormattingApplied(this, e);
		}

		private void menuItem_Table_Insert_RowBelow_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.InsertTableRow(true);
			OnFormattingApplied(this, e);
		}

		private void menuItem_Table_Insert_ColumnLeft_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.InsertTableColumn(false);
			OnFormattingApplied(this, e);
		}

		private void menuItem_Table_Insert_ColumnRight_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.InsertTableColumn(true);
			OnFormattingApplied(this, e);
		}

		private void menuItem_Table_Delete_Rows_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.DeleteTableRow();
			OnFormattingApplied(this, e);
		}

		private void menuItem_Table_Delete_Columns_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.DeleteTableColumn();
			OnFormattingApplied(this, e);
		}

		private void menuItem_Table_Delete_Table_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.DeleteTable();
		}

		/// <summary>
		/// The item's Tag names the border kind. Passing the inverse of its current tick makes each
		/// click toggle that border.
		/// </summary>
		private void menuItem_Table_Border_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			string splitType = e.ClickedItem?.Tag as string;
			if (splitType != null)
			{
				htmlEditorBrowser.SetTableCellsBorder(splitType, !((ToolStripMenuItem)e.ClickedItem).Checked);
			}
		}

		/// <summary>
		/// The Tag has the form vertical-hyphen-horizontal, so "top-left" gives "top" and "left".
		/// The check needs at least two characters before the first hyphen and one after it,
		/// otherwise the click is ignored.
		/// </summary>
		private void menuItem_Table_Align_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			string align = e.ClickedItem?.Tag as string;
			if (align != null)
			{
				var pos = align.IndexOf("-", StringComparison.Ordinal);
				if (pos > 1 && pos < align.Length - 1)
				{
					var vert = align.Substring(0, pos);
					var horz = align.Substring(pos + 1);
					htmlEditorBrowser.SetTableCellsAlignment(vert, horz);
					OnFormattingApplied(this, e);
				}
			}
		}

		/// <summary>
		/// Skips while updating is set, so a colour assigned during a refresh doesn't apply
		/// shading.
		/// </summary>
		private void menuItem_Table_Shading_ColorChanged(object sender, EventArgs e)
		{
			if (updating)
				return;

			htmlEditorBrowser.SetTableShading(menuItem_Table_Shading.Color);
			OnFormattingApplied(this, e);
		}

		private void menuItem_Table_Split_Horizontally_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.SplitTableCell(false);
			OnFormattingApplied(this, e);
		}

		private void menuItem_Table_Split_Vertically_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.SplitTableCell(true);
			OnFormattingApplied(this, e);
		}

		private void menuItem_Table_Merge_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.MergeTableCells();
			OnFormattingApplied(this, e);
		}

		#endregion

		#endregion
	}
}
