/*
 * Event handlers for the HTML editor control connect the embedded Chromium editor, the clipboard,
 * the toolbar and the context menu. Clipboard RTF is converted to HTML, with its images written to
 * a temporary folder, and inserted at the selection; on failure it falls back to the clipboard's
 * HTML, then to the RTF's plain text, then to a plain paste. When a frame starts loading, the
 * handlers register script callbacks and inject an embedded script, which later reports scrolling
 * and image selection back here. A right click builds the custom context menu from font and
 * selection attributes that the browser delivers through nested asynchronous callbacks, then adds
 * spelling suggestions. Toolbar and menu clicks forward to editor commands, and the alignment and
 * indent commands also raise FormattingApplied.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using System.Drawing;
using System.Xml.Serialization;
using System.Media;
using System.Windows.Forms;
using MailClient.Common.UI.Controls.ControlToolStrip;
using MailClient.Common.UI.Controls.CefWebBrowserEx;
using Xilium.CefGlue;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls;
using MailClient.Common.UI.Themes;
using MailClient.HtmlConversion;
using MailClient.HtmlOperations;
using MailClient.UI.Mail;
using MailClient.Utils;
using MailClient.Utils.Text;
using RtfToHtml;
using Xilium.CefGlue.WindowsForms;
using ToolStripItem = System.Windows.Forms.ToolStripItem;

namespace MailClient.UI.Controls
{
	public partial class ControlHtmlEditor : UserControl, IRoundedCornersControl, IInputControl
	{
		/// <summary>
		/// Pastes clipboard RTF at the selection. When pasteQuote is set, the result is wrapped in
		/// a div with class "quote", and updateButton controls whether the paste popup button is
		/// refreshed afterwards.
		/// </summary>
		private void pasteRtf(bool updateButton, bool pasteQuote)
		{
			// On macOS the paste goes through the browser's non-public NativePaste method. The
			// nativePaste flag is set for the duration, so a nested call into pasteRtf skips this
			// branch and takes the conversion path below.
			if (OperatingSystem.IsMacOS() && !nativePaste)
			{
				// For Mac OS, we need to use NativePaste
				nativePaste = true;
				try
				{
					// The method is found by reflection because it is not public. If it is missing
					// the paste silently does nothing, and the finally block still clears the
					// flag.
					var method = typeof(CefWebBrowser).GetMethod("NativePaste", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
					if (method == null)
						return;

					method.Invoke(WebBrowser, Array.Empty<object>());
				}
				finally
				{
					nativePaste = false;
				}

				return;
			}

			// html stays null unless Convert returns. A null value after the try block selects the
			// plain-text fallback further down.
			string html = null;
			try
			{
				string rtf = Clipboard.GetText(TextDataFormat.Rtf);

				string tempFolder = TemporaryFilesManager.CreateTemporarySubfolder();

				// This is a static setting, so it changes the default font for every later RTF
				// conversion in the process, not only this one.
				Itenso.Rtf.Interpreter.RtfFontBuilder.DefaultFontName = OperatingSystem.IsMacOS() ? "Geneva" : "Arial";

				var converter = new Converter(rtf, false) { ImagesPath = tempFolder, UseDivForParagraphs = false };

				html = converter.Convert();

				// Each image the converter extracted is decoded from its raw bytes and saved at
				// the path already referenced by the generated HTML. The path is added to
				// temporaryFiles before the image is written.
				foreach (ImageInfo image in converter.Images)
				{
					using (MemoryStream ms = new MemoryStream(((RtfImageInfo)image).ImageData))
					{
						var img = Image.FromStream(ms);
						temporaryFiles.Add(image.Path);
						UIUtils.SaveImageToFile(img, image.Path, ConvertImageFormat(image.ImageFormat));
					}
				}
			}
			catch (Exception)
			{
				// Any exception in conversion or image saving lands here. The HTML-format fallback
				// is used only when the clipboard actually offers "HTML Format"; otherwise
				// execution continues below with whatever html holds.
				var dataObject = Clipboard.GetDataObject();

				if (dataObject != null && dataObject.GetDataPresent("HTML Format"))
				{
					// Conversion failed, let's fall back to HTML format
					pasteHtml(updateButton, pasteQuote, true);
					return;
				}
			}

			if (html != null)
			{
				if (pasteQuote)
					html = "<div class='quote'>" + html + "</div>";

				pasteHtml(html, null, updateButton);
			}
			else
			{
				// Second fallback. A RichTextBox parses the RTF and exposes its text, which is
				// HTML-escaped so characters such as "<" are shown literally rather than read as
				// markup.
				try
				{
					using (var rtb = new RichTextBox())
					{
						string rtf = Clipboard.GetText(TextDataFormat.Rtf);

						rtb.Rtf = rtf;

						var plainText = HtmlConversion.HtmlConversion.HtmlEscape(rtb.Text);

						if (pasteQuote)
							plainText = "<div class='quote'>" + plainText + "</div>";

						pasteHtml(plainText, null, updateButton);
					}
				}
				catch
				{
					// Conversion failed, let's fall back to plain text
					pastePlain(updateButton, pasteQuote);
				}
			}
		}

		/// <summary>
		/// Inserts an HTML fragment in place of the current selection. Link detection runs first so
		/// detected URLs become links, and any CSS is inserted before the HTML that may depend on
		/// it.
		/// </summary>
		private void pasteHtml(string html, string css, bool updateButton)
		{
			if (WebBrowser.AutoDetectURL)
				html = BaseTextHelpers.DetectAndReplaceLinks(html);

			if (!string.IsNullOrEmpty(css))
				htmlEditorBrowser.InsertStyle(css);

			htmlEditorBrowser.SetSelectedHtml(html);

			if (updateButton)
				updatePastePopupButton();
		}

		/// <summary>
		/// Applies the same link auto-detection to pastes that the browser starts itself, by
		/// rewriting the HTML carried in the event arguments before it is inserted.
		/// </summary>
		private void HtmlEditorBrowser_BeforePaste(object sender, HtmlEditorControl.PasteEventArgs e)
		{
			if (WebBrowser.AutoDetectURL)
				e.PasteHtml = BaseTextHelpers.DetectAndReplaceLinks(e.PasteHtml);
		}

		/// <summary>
		/// Handles only file drops. Files whose extension is recognised as an image are inserted,
		/// and only when AllowImageInsertion is true. The method returns true whenever the drop
		/// holds a string array, even if nothing was inserted, and false when there is no file
		/// list.
		/// </summary>
		private bool PasteFromDataObject(IDataObject dataObject)
		{
			if (dataObject.GetDataPresent(DataFormats.FileDrop))
			{
				//we have a file...get it and check if it's an image
				string[] fileDrop = dataObject.GetData(DataFormats.FileDrop) as string[];
				if (fileDrop != null)
				{
					//Go get the image from the path
					foreach (string fileName in fileDrop)
					{
						if (BaseUtils.IsImage(Path.GetExtension(fileName)))
						{
							//this is an image, let's paste it
							if (AllowImageInsertion)
								htmlEditorBrowser.InsertImage(fileName);
						}
					}

					//Return true, because we did something.
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Cancels the navigation whenever CommonOperations.HandleBrowseAction returns true for
		/// this request.
		/// </summary>
		private void htmlEditor_BeforeBrowse(object sender, BrowseEventArgs e)
		{
			e.Cancel = CommonOperations.HandleBrowseAction(WebBrowser, e);
		}

		private void htmlEditor_PaintFormatCancelled(object sender, EventArgs e)
		{
			stripButton_PaintFormat.Checked = false;
		}

		private void htmlEditor_KeyDown(object sender, KeyEventArgs e)
		{
			OnKeyDown(e);
		}

		/// <summary>
		/// onlyCtrlPressed ends up true only when the most recent key pressed was Ctrl itself. For
		/// Ctrl+V, pressing V resets it to false.
		/// </summary>
		private void HtmlEditorBrowser_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			onlyCtrlPressed = e.KeyCode == Keys.ControlKey;
		}

		private void HtmlEditorBrowser_KeyUp(object sender, KeyEventArgs e)
		{
			// Pressing and releasing Ctrl on its own triggers the paste popup button, and only
			// while that button is visible. A Ctrl+V chord does not trigger it, because the V
			// press cleared the flag.
			if (e.KeyCode == Keys.ControlKey && onlyCtrlPressed && buttonPaste.Visible)
			{
				buttonPaste.PerformAction();
			}
		}

		private void htmlEditor_TextFormatChanged(object sender, EventArgs e)
		{
			// After raising FormattingApplied, this reuses the selection-changed handler so the
			// toolbar state is refreshed for the new formatting.
			OnFormattingApplied(this, e);

			htmlEditor_SelectionChanged(sender, e);
		}

		private void htmlEditor_LinkUrlNeeded(object sender, HtmlEditorControl.LinkUrlNeededEventArgs e)
		{
			if (Uri.TryCreate(e.Url, UriKind.Absolute, out Uri uri) && uri.Scheme.Equals("file", StringComparison.InvariantCultureIgnoreCase) &&
				!string.IsNullOrEmpty(uri.LocalPath))
			{
				e.Url = "file://" + uri.LocalPath;
			}

			// The URL is resolved against an empty base, and a null result is turned into an empty
			// string so handlers never receive a null Url.
			e.Url = InternetProtocol.MsgProtocol.CreateAbsoluteUrl("", e.Url) ?? string.Empty;
		}

		private void HtmlEditorBrowser_Modified(object sender, EventArgs e)
		{
			hidePastePopup();
		}

		/// <summary>
		/// On every change type except Finished, the embedded editor script is injected into the
		/// frame the event names, with a placeholder setup appended when PlaceholderText is set.
		/// </summary>
		private void HtmlEditorBrowser_DocumentChange(object sender, CefWebBrowserEx.DocumentChangeEventArgs e)
		{
			if (e.ChangeType == CefWebBrowserEx.DocumentChangeType.Finished)
				return;

			using (var stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MailClient.UI.Controls.ControlHtmlEditor.js"))
			{
				// The builder comes from StringBuilderCache and is handed back by
				// GetStringAndRelease once the script text is complete.
				var sb = StringBuilderCache.Acquire(16);

				using (var reader = new StreamReader(stream))
				{
					sb.AppendReaderContent(reader);

					if (!string.IsNullOrEmpty(PlaceholderText))
					{
						// The placeholder is first escaped for an HTML attribute, then encoded as
						// a JavaScript string literal, so quotes in the text cannot end the '...'
						// literal in the generated script.
						string encoded = JsUtils.JavaScriptStringEncodeNoXmlEmbed(PlaceholderText.HtmlAttributeValueEscape(), false);
						// The generated script sets the body's placeholder attribute at once if a
						// body exists. Otherwise it waits for DOMContentLoaded, because the script
						// can run before the body is created.
						sb.Append($"function SetPlaceholderText() {{ document.body.setAttribute('placeholder', '{encoded}'); }}\r\n" +
							"\t\t\t\t\t\t\t\t if (document.body)\r\n" +
							"\t\t\t\t\t\t\t\t\tSetPlaceholderText();\r\n" +
							"\t\t\t\t\t\t\t\t else\r\n" +
							"\t\t\t\t\t\t\t\t\tdocument.addEventListener('DOMContentLoaded', SetPlaceholderText);");
					}

					WebBrowser.ExecuteJavaScript(sb.GetStringAndRelease(), e.Frame);
				}
			}
		}

		private void HtmlEditorBrowser_LoadStarted(object sender, LoadStartEventArgs e)
		{
			// These three names are the only messages webBrowser_JsFunctionCallback responds to.
			// Any popup still open is hidden because the new document invalidates its position.
			WebBrowser.RegisterFunctionCallback("imageSelected");
			WebBrowser.RegisterFunctionCallback("imageUnselected");
			WebBrowser.RegisterFunctionCallback("windowScroll");
			hideImagePopup();
			hidePastePopup();
		}

		private void webBrowser_JsFunctionCallback(CefProcessMessage message, CefFrame frame)
		{
			using (var arg = message.Arguments)
			{
				// Argument 0 of the process message holds the callback name; messages with any
				// other name are ignored.
				string function = arg.GetString(0);

				if (function == "windowScroll")
				{
					// While the page scrolls, the paste button is moved to follow the content. If
					// its drop-down is open, the button's action is performed again.
					if (buttonPaste.Enabled)
					{
						updatePasteButtonPosition();

						if (buttonPaste.DropDown != null && buttonPaste.DropDown.Visible)
						{
							buttonPaste.PerformAction();
						}
					}

					if (buttonImageOptions.Enabled)
					{
						updateImageButtonPosition();
					}
				}
				else if (function == "imageSelected")
				{
					// The image options button takes its border colour from the active theme's
					// menu border each time an image is selected, then is enabled and placed next
					// to the image.
					buttonImageOptions.BorderColor = ThemeManager.Instance.GetActiveTheme(this).MenuColors.MenuBorder;
					buttonImageOptions.Enabled = true;
					updateImageButtonPosition();
				}
				else if (function == "imageUnselected")
				{
					hideImagePopup();
				}
			}
		}

		private void HtmlEditorBrowser_DragDrop(object sender, DragEventArgs e)
		{
			// Only file drops are accepted, and only when AllowFileDrop is set;
			// PasteFromDataObject's return value is not used here.
			if (AllowFileDrop && e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				PasteFromDataObject(e.Data);
			}
		}

		private void HtmlEditorBrowser_DragEnter(object sender, DragEventArgs e)
		{
			// If the drop is not allowed, the drag effect is left as it is and the copy cursor is
			// not offered.
			if (AllowFileDrop && e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				e.Effect = DragDropEffects.Copy;
			}
		}

		/// <summary>
		/// Re-raises the browser's zoom change as this control's ZoomChanged event, with this
		/// control as the sender.
		/// </summary>
		protected virtual void HtmlEditorBrowser_ZoomChanged(object sender, EventArgs e)
		{
			ZoomChanged?.Invoke(this, EventArgs.Empty);
		}

		private void WebBrowser_BeforeContextMenuOpen(object sender, BeforeContextMenuOpenEventArgs e)
		{
			// The browser's own context menu is always cancelled. The custom menu is shown later,
			// from inside the nested callbacks, once font and selection data have arrived.
			e.Cancel = true;

			if (OperatingSystem.IsMacOS())
			{
				// Weirdly, on MacOS, the PositionInsideWord is always only 0, so we need to workaround it by retrieving the selection word first
				// and then use the position to determine the word.
				htmlEditorBrowser.GetWordAt(e.Point, false, true, true, _ =>
				{
					htmlEditorBrowser.GetFontAttributes(font =>
					{
						htmlEditorBrowser.GetSelectionAttributes(selection =>
						{
							ShowContextMenu(e, font, selection);
						});
					});
				});
			}
			else
			{
				// Get info on the current selection.
				htmlEditorBrowser.GetFontAttributes(font =>
				{
					htmlEditorBrowser.GetSelectionAttributes(selection =>
					{
						ShowContextMenu(e, font, selection);
					});
				});
			}

			// This line runs right away, before the callbacks above have finished, so Insert File
			// is enabled exactly when InsertFileNeeded has a subscriber.
			menuItem_Context_Insert_File.Enabled = InsertFileNeeded != null;
		}

		/// <summary>
		/// Builds and shows the context menu. It trims the clicked word down to its letters and
		/// digits, keeps it for spell checking only when the caret lies within it, and sets each
		/// menu item from the font and selection state.
		/// </summary>
		private void ShowContextMenu(BeforeContextMenuOpenEventArgs e, HtmlEditorControl.HtmlFontProperty font, HtmlEditorControl.HtmlSelectionProperty selection)
		{
			int x = e.Point.X;
			int y = e.Point.Y;

			bool isImage = e.Params.MediaType == CefContextMenuMediaType.Image;
			bool isLink = e.Params.MediaType == CefContextMenuMediaType.None
			              && !string.IsNullOrEmpty(e.Params.LinkUrl);

			bool tableVisible = selection.TableSelection.TableSelected;

			string word = selection.CurrentWord;

			// On macOS the caret offset is forced to 0. A word is then kept only if its first
			// character is a letter or digit.
			int posInWord = OperatingSystem.IsMacOS() ? 0 : selection.PositionInsideWord;
			int wordStartPos = 0;
			int wordEndPos = word.Length - 1;

			// Example: for "(hello)," the first letter or digit is at index 1 and the last at
			// index 5, so the word becomes "hello". With a caret offset of 3 the word is kept;
			// with 7 (past index 6) it is cleared. The + 1 allows the caret to sit just after the
			// last letter.
			for (int i = wordStartPos; i < word.Length; ++i)
			{
				if (char.IsLetterOrDigit(word[i]))
				{
					wordStartPos = i;
					break;
				}
			}
			for (int i = wordEndPos; i >= 0; --i)
			{
				if (char.IsLetterOrDigit(word[i]))
				{
					wordEndPos = i;
					break;
				}
			}

			if (wordStartPos >= 0 && wordEndPos >= wordStartPos)
			{
				word = word.Substring(wordStartPos, wordEndPos - wordStartPos + 1);
			}
			else
			{
				word = string.Empty;
			}

			if (posInWord < wordStartPos || posInWord > wordEndPos + 1)
			{
				word = string.Empty;
			}

			// All menu changes and the call to Show happen inside one delegate queued with
			// SafeBeginInvoke. The updating flag is raised for the whole update and cleared just
			// before the menu appears.
			this.SafeBeginInvoke(() =>
			{
				updating = true;

				currentWord = word;

				menuItem_Context_Table.Visible = tableVisible;
				menuItem_Context_Image.Visible = isImage;
				menuItem_Context_Separator2.Visible = tableVisible || isImage;

				if (isImage)
				{
					updateImageAttributes(menuItem_Context_Image.DropDownItems);

					createImageDropDown();
				}

				menuItem_Context_Format_Bold.Checked = font.Bold;
				menuItem_Context_Format_Italic.Checked = font.Italic;
				menuItem_Context_Format_Underline.Checked = font.Underline;
				menuItem_Context_Format_Strikeout.Checked = font.Strikeout;
				menuItem_Context_Format_Superscript.Checked = font.Superscript;
				menuItem_Context_Format_Subscript.Checked = font.Subscript;

				menuItem_Context_SeparatorLinks.Visible = menuItem_Context_EditLink.Visible =
					menuItem_Context_OpenLink.Visible = menuItem_Context_CopyLink.Visible =
					menuItem_Context_RemoveLink.Visible = isLink;

				// Suggestions are requested only for a non-empty word outside a link. If nobody
				// answers, the arguments keep their initial values.
				var suggestionsEvtArgs = new HtmlControlSuggestionsCheckEventArgs(word);

				if (!string.IsNullOrEmpty(word) && !isLink)
					SuggestionsNeeded?.Invoke(this, suggestionsEvtArgs);

				// "No suggestions" appears only when the word is unknown and the handler supplied
				// an empty array. A null array means no check was made.
				menuItem_Context_NoSuggestions.Visible = !suggestionsEvtArgs.WordInDictionary && suggestionsEvtArgs.Suggestions != null && suggestionsEvtArgs.Suggestions.Length == 0 && !isLink;

				bool addToDict = !suggestionsEvtArgs.WordInDictionary && suggestionsEvtArgs.Suggestions != null && !isLink;

				bool removeFromDict = suggestionsEvtArgs.WordInDictionary && suggestionsEvtArgs.IsCustomWord;

				menuItem_Context_AddToDictionary.Visible = addToDict;
				menuItem_Context_RemoveFromDictionary.Visible = removeFromDict;

				menuItem_Context_Separator1.Visible = menuMainSep4.Visible = !isLink && addToDict;

				// Suggestion items from the previous opening are removed by their "suggestion"
				// tag. The loop runs backwards so that RemoveAt does not shift items that have not
				// been checked yet.
				for (int i = contextMenuStrip.Items.Count - 1; i >= 0; --i)
				{
					var item = contextMenuStrip.Items[i];

					if (item.Tag != null && item.Tag.ToString() == "suggestion")
						contextMenuStrip.Items.RemoveAt(i);
				}
				if (!suggestionsEvtArgs.WordInDictionary && suggestionsEvtArgs.Suggestions != null)
				{
					// The suggestions are inserted at index 0 in reverse order, so they appear at
					// the top in their original order. For example, a, b, c is inserted as c, then
					// b, then a.
					for (int i = suggestionsEvtArgs.Suggestions.Length - 1; i >= 0; --i)
					{
						ToolStripItem suggestionItem = new ToolStripMenuItem(suggestionsEvtArgs.Suggestions[i]);
						suggestionItem.Tag = "suggestion";
						suggestionItem.Click += suggestionItem_Click;
						contextMenuStrip.Items.Insert(0, suggestionItem);
					}
				}

				menuMainSep1.Visible = menuItem_Context_Format.Visible = menuItem_Context_Justify.Visible = menuItem_Context_Separator6.Visible =
					menuItem_Context_Insert.Visible = menuItem_Context_EditSource.Visible = menuItem_Context_Separator7.Visible =
					menuItem_Context_Insert_Table.Visible = stripButton_LeftToRight.Visible = stripButton_RightToLeft.Visible = showEditItemsInContextMenu;

				menuItem_Context_Insert_Variable.Available = ShowInsertVariable;
				menuItem_Context_Insert_Placeholder.Available = ShowInsertPlaceholder;

				menuItem_Context_Justify_Left.Checked = font.TextAlignment == HtmlEditorControl.HtmlTextAlignment.Left;
				menuItem_Context_Justify_Center.Checked = font.TextAlignment == HtmlEditorControl.HtmlTextAlignment.Center;
				menuItem_Context_Justify_Right.Checked = font.TextAlignment == HtmlEditorControl.HtmlTextAlignment.Right;
				menuItem_Context_Justify_BothSides.Checked = font.TextAlignment == HtmlEditorControl.HtmlTextAlignment.Justify;

				menuItem_Table_Shading.Color = selection.TableSelection.CellBgColor;

				// The key has the form "vertical-horizontal", for example "middle-center"; a null
				// part becomes empty, as in "-center". An item is checked only when its Tag is a
				// string equal to this key.
				string align = (selection.TableSelection.AlignmentV ?? string.Empty) + "-" + (selection.TableSelection.AlignmentH ?? string.Empty);
				foreach (ToolStripMenuItem item in menuItem_Table_Align.DropDownItems)
				{
					item.Checked = align.Equals(item.Tag);
				}

				// All four border items are cleared first, so that state left over from an earlier
				// table does not remain. For example, "left;top" then checks only Left and Top.
				menuItem_Table_Border_Left.Checked =
					menuItem_Table_Border_Top.Checked =
						menuItem_Table_Border_Right.Checked =
							menuItem_Table_Border_Bottom.Checked = false;

				if (!string.IsNullOrEmpty(selection.TableSelection.Borders))
				{
					string[] borders = selection.TableSelection.Borders.Split(";", StringSplitOptions.RemoveEmptyEntries);

					foreach (string border in borders)
					{
						if (border == "left")
							menuItem_Table_Border_Left.Checked = true;
						else if (border == "top")
							menuItem_Table_Border_Top.Checked = true;
						else if (border == "right")
							menuItem_Table_Border_Right.Checked = true;
						else if (border == "bottom")
							menuItem_Table_Border_Bottom.Checked = true;
					}
				}

				updating = false;

				contextMenuStrip.Show(WebBrowser, new Point(x, y));
			});
		}

		/// <summary>
		/// Basic enables every listed button. Any other value enables each button only when its
		/// flag is set. Left-to-right, right-to-left and paint format are enabled only under Basic.
		/// </summary>
		public void SetAllowedTextFormatting(ChatAllowedTextFormatting allowed)
		{
			bool basic = allowed == ChatAllowedTextFormatting.Basic;

			cxk(stripButton_Bold, basic || allowed.HasFlag(ChatAllowedTextFormatting.Bold));
			cxk(stripButton_Italic, basic || allowed.HasFlag(ChatAllowedTextFormatting.Italic));
			cxk(stripButton_Underline, basic || allowed.HasFlag(ChatAllowedTextFormatting.Underline));
			cxk(stripButton_Strikeout, basic || allowed.HasFlag(ChatAllowedTextFormatting.Strikethrough));
			cxk(stripButton_Emoticons, basic || allowed.HasFlag(ChatAllowedTextFormatting.Emoji));
			cxk(stripButton_Font, basic || allowed.HasFlag(ChatAllowedTextFormatting.Font));
			cxk(stripButton_TextAlign, basic || allowed.HasFlag(ChatAllowedTextFormatting.Align));
			cxk(stripButton_InsertTable, basic || allowed.HasFlag(ChatAllowedTextFormatting.Table));
			cxk(stripButton_Indent, basic || allowed.HasFlag(ChatAllowedTextFormatting.Indent));
			cxk(stripButton_Outdent, basic || allowed.HasFlag(ChatAllowedTextFormatting.Outdent));
			cxk(stripButton_UnorderedList, basic || allowed.HasFlag(ChatAllowedTextFormatting.List));
			cxk(stripButton_OrderedList, basic || allowed.HasFlag(ChatAllowedTextFormatting.OrderedList));
			cxk(stripButton_InsertLink, basic || allowed.HasFlag(ChatAllowedTextFormatting.HyperLink));

			cxk(stripButton_LeftToRight, basic);
			cxk(stripButton_RightToLeft, basic);
			cxk(stripButton_PaintFormat, basic);

			// The More-and-Less button kind is used only when Emoji is the sole allowed value.
			if (allowed == ChatAllowedTextFormatting.Emoji)
				toolStrip_Edit.MoreButtonKind = MoreButtonVisibility.MoreAndLessButton;
			else
				toolStrip_Edit.MoreButtonKind = MoreButtonVisibility.MoreButton;

			// The list style drop-down items are hidden whatever formatting is allowed.
			foreach (ToolStripMenuItemEx item in stripButton_UnorderedList.DropDownItems)
			{
				item.Visible = false;
			}

			foreach (ToolStripMenuItemEx item in stripButton_OrderedList.DropDownItems)
			{
				item.Visible = false;
			}

			// Strikeout is placed Left when its flag is set and Right otherwise; the flag is
			// tested without the Basic shortcut used above.
			stripButton_Strikeout.Position = allowed.HasFlag(ChatAllowedTextFormatting.Strikethrough) ? ToolStripItemPosition.Left : ToolStripItemPosition.Right;
		}

		private void stripButtonCut_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.Cut();
		}

		private void menuTextCut_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.Cut();
		}

		private void stripButtonCopy_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.Copy();
		}

		private void menuTextCopy_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.Copy();
		}

		private void stripButtonPaste_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.Paste();
		}

		private void menuTextPaste_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.Paste();
		}

		private void menuTextPastePlain_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.PastePlain();
		}

		private void menuTextPasteQuote_Click(object sender, EventArgs e)
		{
			// PasteNeeded subscribers can cancel the quoted paste by setting Mode to Cancel; any
			// other mode goes on to paste in quote format.
			var evtArgs = new HtmlEditorControl.PasteNeededEventArgs();
			PasteNeeded?.Invoke(this, evtArgs);

			if (evtArgs.Mode == HtmlEditorControl.PasteMode.Cancel)
				return;

			Paste_FormatSelected(HtmlEditorControl.PasteFormat.Quote, false);
		}

		private void stripButtonUndo_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.Undo();
		}

		private void menuTextUndo_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.Undo();
		}

		private void stripButtonRedo_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.Redo();
		}

		private void menuTextRedo_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.Redo();
		}

		private void menuTextSelectAll_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.SelectAll();
		}

		private void stripButtonBold_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.FormatBold();
		}

		private void menuTextFontBold_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.FormatBold();
		}

		private void stripButtonItalic_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.FormatItalic();
		}

		private void menuTextFontItalic_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.FormatItalic();
		}

		private void stripButtonUnderline_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.FormatUnderline();
		}

		private void stripButtonStrikeout_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.FormatStrikeout();
		}

		private void menuTextFontUnderline_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.FormatUnderline();
		}

		/// <summary>
		/// The alignment, indent and outdent handlers raise FormattingApplied after their editor
		/// command, while the cut, copy, paste, undo and bold-style handlers do not.
		/// </summary>
		private void menuJustifyLeft_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.JustifyLeft();
			OnFormattingApplied(this, e);
		}

		private void menuJustifyCenter_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.JustifyCenter();
			OnFormattingApplied(this, e);
		}

		private void menuJustifyRight_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.JustifyRight();
			OnFormattingApplied(this, e);
		}

		private void menuJustifyBothSides_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.JustifyBoth();
			OnFormattingApplied(this, e);
		}

		private void menuTextFontOutdent_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.Outdent();
			OnFormattingApplied(this, e);
		}

		private void stripButton_Outdent_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.Outdent();
			OnFormattingApplied(this, e);
		}

		private void stripButton_TextAlign_Click(object sender, EventArgs e)
		{
			// The drop-down is opened only when the button's Position is Left; in any other
			// position the click does nothing here.
			if (stripButton_TextAlign.Position != ToolStripItemPosition.Left)
				return;

			stripButton_TextAlign.ShowDropDown();
		}

		private void menuTextFontIndent_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.Indent();
			OnFormattingApplied(this, e);
		}

		private void stripButton_Indent_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.Indent();
			OnFormattingApplied(this, e);
		}

		private void stripButton_OrderedList_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// The clicked item's Tag, which may be null, is used both to insert the ordered list
			// and to mark that list type as checked.
			insertOrdered(e.ClickedItem?.Tag as string);
			setCheckedListType(e.ClickedItem?.Tag as string);
		}
	}
}
