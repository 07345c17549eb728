/*
 * Connects the editor's toolbar buttons, context-menu items and dropdowns to the embedded editing
 * browser (htmlEditorBrowser), and most handlers raise OnFormattingApplied after forwarding a
 * command. Image options depend on GetImageAttributes callbacks, which supply the selected image's
 * properties. Those properties are used to check or disable size presets, or to rotate and flip
 * the image through an IImageHandler that reads its bytes. The paste popup first counts the
 * clipboard formats on the UI thread. It then asks the page for the selection coordinates and
 * moves the button through BeginInvoke. Word replacement sends an ExecJS process message to the
 * render process.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using HtmlEditorControl;
using Microsoft.Win32;
using Xilium.CefGlue;

using MailClient.Common.UI;
using MailClient.Common.UI.Controls;
using MailClient.Common.UI.Controls.CefWebBrowserEx;
using MailClient.Common.Utils;
using MailClient.UI.Forms;
using MailClient.HtmlOperations;
using MailClient.Mail;
using MailClient.Resources.UI;
using MailClient.Settings;
using MailClient.UI.Controls.Emoticons;
using MailClient.UI.DragDrop;
using MailClient.UI.Mail.ImageHandlers;
using MailClient.Utils;
using static MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStrip;
using MailClient.UI.Extensions;
using MailClient.UI.DataObjects;

namespace MailClient.UI.Controls
{
	public partial class ControlHtmlEditor : UserControl, IRoundedCornersControl, IInputControl
	{
		private void menuItem_Context_Format_OrderedList_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// ClickedItem may be null. The item's Tag names the list style, and a missing or
			// non-string Tag makes insertOrdered do nothing.
			insertOrdered(e.ClickedItem?.Tag as string);
		}

		private void menuTextFontListOrdered_Click(object sender, EventArgs e)
		{
			// The menu command uses the first entry of the context submenu as its default list
			// style.
			insertOrdered(menuItem_Context_Format_OrderedList.DropDownItems[0].Tag as string);
		}

		private void stripButton_OrderedList_Click(object sender, EventArgs e)
		{
			// The toolbar button applies the style of its own first dropdown entry, then passes
			// the same tag to setCheckedListType.
			insertOrdered(stripButton_OrderedList.DropDownItems[0].Tag as string);
			setCheckedListType((stripButton_OrderedList.DropDownItems[0]).Tag as string);
		}

		private void insertOrdered(string type)
		{
			// A null style returns early, so no FormattingApplied event is raised for entries
			// without a string Tag.
			if (type == null)
				return;

			htmlEditorBrowser.InsertOrderedList(type);
			OnFormattingApplied(this, EventArgs.Empty);
		}

		private void stripButton_UnorderedList_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			insertUnordered(e.ClickedItem?.Tag as string);
			// Unlike the context-menu handler below, the toolbar dropdown also updates the checked
			// list type.
			setCheckedListType((e.ClickedItem)?.Tag as string);
		}

		private void menuItem_Context_Format_UnorderedList_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			insertUnordered(e.ClickedItem?.Tag as string);
		}

		private void menuTextFontListUnordered_Click(object sender, EventArgs e)
		{
			// This menu command reads the default style from the toolbar dropdown, while the
			// toolbar button below reads it from the context submenu. The two entry points agree
			// only while both lists start with the same tag.
			insertUnordered(stripButton_UnorderedList.DropDownItems[0].Tag as string);
		}

		private void stripButton_UnorderedList_Click(object sender, EventArgs e)
		{
			insertUnordered(menuItem_Context_Format_UnorderedList.DropDownItems[0].Tag as string);
			setCheckedListType((menuItem_Context_Format_UnorderedList.DropDownItems[0]).Tag as string);
		}

		private void insertUnordered(string type)
		{
			if (type == null)
				return;

			htmlEditorBrowser.InsertUnorderedList(type);
			OnFormattingApplied(this, EventArgs.Empty);
		}

		private void stripButton_Font_SelectedFontChanged(object sender, EventArgs e)
		{
			htmlEditorBrowser.SetFont(stripButton_Font.SelectedFont);
			OnFormattingApplied(this, e);
		}

		private void stripButton_Font_SelectedFontSizeChanged(object sender, EventArgs e)
		{
			// The size is passed together with CommonUIUtils.UIFontUnit, so the browser gets both
			// the value and its unit from the font button.
			htmlEditorBrowser.SetFontSize(stripButton_Font.FontSize, CommonUIUtils.UIFontUnit);
			OnFormattingApplied(this, e);
		}

		private void stripButton_Font_SelectedTextBackColorChanged(object sender, EventArgs e)
		{
			// The font button's BackgroundColor is applied as the text highlight colour.
			htmlEditorBrowser.SetHighlightColor(stripButton_Font.BackgroundColor);
			OnFormattingApplied(this, e);
		}

		private void stripButton_Font_SelectedTextColorChanged(object sender, EventArgs e)
		{
			htmlEditorBrowser.SetFontColor(stripButton_Font.TextColor);
			OnFormattingApplied(this, e);
		}

		private void menuInsertLine_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.InsertLine();
			OnFormattingApplied(this, e);
		}

		#region Insert Table

		private void menuInsertTable_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.InsertOrEditTable();
			OnFormattingApplied(this, e);
		}

		private void stripButton_InsertTable_TableSizeSelected(object sender, EventArgs e)
		{
			htmlEditorBrowser.InsertTable(stripButton_InsertTable.TableRows, stripButton_InsertTable.TableColumns);
			OnFormattingApplied(this, e);
		}

		private void stripButton_InsertTable_InsertTableNeeded(object sender, EventArgs e)
		{
			htmlEditorBrowser.InsertOrEditTable();
			OnFormattingApplied(this, e);
		}

		#endregion

		private void menuTextFontDialog_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.ShowFontDialog();
			OnFormattingApplied(this, e);
		}

		private void menuTextFontColor_Click(object sender, EventArgs e)
		{
			ShowColorDialog();
			OnFormattingApplied(this, e);
		}

		private void stripButton_RemoveFormat_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.FormatRemove();
			OnFormattingApplied(this, e);
		}

		private void stripButton_LeftToRight_Click(object sender, EventArgs e)
		{
			// Direction changes refresh the toolbar from the selection instead of raising
			// FormattingApplied.
			htmlEditorBrowser.FormatLtR();
			updateToolStripBySelection();
		}

		private void stripButton_RightToLeft_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.FormatRtL();
			updateToolStripBySelection();
		}

		private void menuInsertImage_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.InsertImage();
			OnFormattingApplied(this, e);
		}

		private void stripButton_InsertImage_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.InsertImage();
			OnFormattingApplied(this, e);
		}

		private void stripButton_InsertLink_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.InsertLink();
			OnFormattingApplied(this, e);
		}

		private void menuInsertLink_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.InsertLink();
			OnFormattingApplied(this, e);
		}

		private void menuItem_Context_EditLink_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.InsertLink();
			OnFormattingApplied(this, e);
		}

		private void menuItem_Context_OpenLink_Click(object sender, EventArgs e)
		{
			// GetLink reports the link at the selection through the callback, and only its href is
			// used here: it is loaded in the browser.
			htmlEditorBrowser.GetLink(clickAction: (hrefLink, hrefText, jsBase, insideLink) =>
			{ htmlEditorBrowser.Load(hrefLink); });
		}
		private void menuItem_Context_CopyLink_Click(object sender, EventArgs e)
		{
			// Passes anchor markup built from the link's href and text, together with the bare
			// href, to the clipboard helper.
			htmlEditorBrowser.GetLink(clickAction: (hrefLink, hrefText, jsBase, insideLink) =>
			{ ClipboardHelper.CopyToClipboard($"<a href=\"{hrefLink}\">{hrefText}</a>", hrefLink); });
		}

		private void menuItem_Context_RemoveLink_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.RemoveLink();
		}

		private void symbolToolStripMenuItem_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.InsertSymbol();
		}

		private void stripButton_InsertSymbol_Click(object sender, System.EventArgs e)
		{
			htmlEditorBrowser.InsertSymbol();
		}

		private void stripButton_InsertVariable_Click(object sender, System.EventArgs e)
		{
			// The toolbar variable and placeholder buttons reuse the menu handlers, so both paths
			// behave the same.
			menuInsertVariable_Click(sender, e);
		}

		private void stripButton_InsertPlaceholder_Click(object sender, System.EventArgs e)
		{
			menuInsertPlaceholder_Click(sender, e);
		}

		private void stripButton_AddMention_Click(object sender, System.EventArgs e)
		{
			htmlEditorBrowser.AddMention();
		}

		private void menuEditHtml_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.EditHtml();
		}

		private void dateAndTimeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.InsertDateTime();
		}

		private void fileToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// File insertion is not done by the browser. It is left to subscribers of
			// InsertFileNeeded.
			InsertFileNeeded?.Invoke(this, EventArgs.Empty);
		}

		private void imageAsLinkToolStripMenuItem_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.InsertImageAsLink();
			OnFormattingApplied(this, e);
		}

		private void menuInsertText_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.ShowInsertTextDialog();
		}

		private void menuInsertHtml_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.ShowInsertHtmlDialog();
			OnFormattingApplied(this, e);
		}

		public void InsertVariable()
		{
			// The modal dialog is disposed by the using block. Only OK with a non-null selection
			// inserts the variable's ToString() as HTML.
			using (var form = new FormInsertVariable())
			{
				if (form.ShowDialog(this) == DialogResult.OK && form.SelectedVariable != null)
				{
					htmlEditorBrowser.SetSelectedHtml(form.SelectedVariable.ToString());
				}
			}
		}

		private void menuInsertVariable_Click(object sender, EventArgs e)
		{
			InsertVariable();
		}

		private void menuInsertPlaceholder_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.InsertPlaceholder();
		}
		private void menuTextFontNormal_Click(object sender, EventArgs e)
		{
			// Reads the current attributes asynchronously and calls the toggle command for each
			// attribute that is on, which switches it off. For example, bold+italic text gets
			// FormatBold and FormatItalic and ends up plain. FormattingApplied is raised inside
			// the callback, after the toggles.
			htmlEditorBrowser.GetFontAttributes(c =>
			{
				if (c.Bold)
					htmlEditorBrowser.FormatBold();

				if (c.Italic)
					htmlEditorBrowser.FormatItalic();

				if (c.Underline)
					htmlEditorBrowser.FormatUnderline();

				if (c.Superscript)
					htmlEditorBrowser.FormatSuperscript();

				if (c.Subscript)
					htmlEditorBrowser.FormatSubscript();

				if (c.Strikeout)
					htmlEditorBrowser.FormatStrikeout();
				OnFormattingApplied(this, e);
			});
		}
		private void menuTextFontSuperscript_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.FormatSuperscript();
			OnFormattingApplied(this, e);
		}
		private void menuTextFontSubscript_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.FormatSubscript();
			OnFormattingApplied(this, e);
		}
		private void menuTextFontStrikeout_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.FormatStrikeout();
			OnFormattingApplied(this, e);
		}
		private void menuTextFontIncrease_Click(object sender, EventArgs e)
		{
			// ChangeFontSize takes a relative step: +1 here and -1 in the decrease handler.
			htmlEditorBrowser.ChangeFontSize(1);
			OnFormattingApplied(this, e);
		}

		private void menuTextFontDecrease_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.ChangeFontSize(-1);
			OnFormattingApplied(this, e);
		}

		private void suggestionItem_Click(object sender, EventArgs e)
		{
			// The clicked suggestion's Text is the replacement word. SuggestionChosen is raised
			// from the completion callback, not immediately.
			ReplaceSelectedWord(((ToolStripItem)sender)?.Text, keepSelected: false, () =>
			{
				SuggestionChosen?.Invoke(this, EventArgs.Empty);
			});
		}

		public void ReplaceSelectedWord(string word, bool keepSelected, Action completionHandler = null)
		{
			// The currentWord field is the word being replaced and word is its replacement. Both
			// are JavaScript-string encoded so quotes in them cannot end the literal. For example,
			// "teh" → "the" with keepSelected false builds replaceWord('teh', 'the', false);.
			var script = $"replaceWord('{JsUtils.JavaScriptStringEncodeNoXmlEmbed(currentWord)}', '{JsUtils.JavaScriptStringEncodeNoXmlEmbed(word)}', {JsUtils.ToJS(keepSelected)});";
			// The message and its argument list are disposed once sending returns.
			// completionHandler runs from the send callback, and it may be null.
			using (var message = CefProcessMessage.Create("ExecJS"))
			using (var arguments = message.Arguments)
			{
				arguments.SetString(0, script);
				WebBrowser.SendMessageToRenderProcess(message, (message, f) =>
				{
					completionHandler?.Invoke();
				});
			}
		}
		private void menuAddToDictionary_Click(object sender, EventArgs e)
		{
			// Adding and removing both send the same HtmlControlAddToDictionaryEventArgs type,
			// carrying currentWord.
			AddCurrentWordToDictionary?.Invoke(this, new HtmlControlAddToDictionaryEventArgs(currentWord));
		}

		private void menuRemoveFromDictionary_Click(object sender, EventArgs e)
		{
			RemoveCurrentWordFromDictionary?.Invoke(this, new HtmlControlAddToDictionaryEventArgs(currentWord));
		}

		private void stripButton_TextAlign_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// The clicked item is matched by reference. An item that is none of the four changes
			// no alignment but still becomes the checked one below.
			if (e.ClickedItem == menuItem_TextAlign_Left)
			{
				htmlEditorBrowser.JustifyLeft();
			}
			else if (e.ClickedItem == menuItem_TextAlign_Center)
			{
				htmlEditorBrowser.JustifyCenter();
			}
			else if (e.ClickedItem == menuItem_TextAlign_Right)
			{
				htmlEditorBrowser.JustifyRight();
			}
			else if (e.ClickedItem == menuItem_TextAlign_Justify)
			{
				htmlEditorBrowser.JustifyBoth();
			}

			// The foreach casts every dropdown entry to ToolStripMenuItem, so the list must hold
			// only menu items, otherwise the cast throws.
			foreach (ToolStripMenuItem tmp in stripButton_TextAlign.DropDownItems)
			{
				tmp.Checked = (tmp == e.ClickedItem);
			}

			// Copies the newly checked item's image and text onto the dropdown button.
			setTextAlignButton();
			OnFormattingApplied(this, e);
		}

		#region Emoticons

		private void stripButton_Emoticons_EmoticonSelected(object sender, Controls.Emoticons.EmoticonSelectedEventArgs e)
		{
			// The inserted HTML is read from the args after OnEmoticonInsert returns, so its
			// handlers decide what InsertText holds.
			var eventArgs = new EmoticonInsertEventArgs(e.Emoticon);
			OnEmoticonInsert(this, eventArgs);
			htmlEditorBrowser.SetSelectedHtml(eventArgs.InsertText);
		}

		private void stripButton_Emoticons_ItemSelected(object sender, ItemSelectedEventArgs e)
		{
			// Text items go in as plain text. Stickers are dropped entirely when
			// DisableEmbedStickers is set, and other kinds are inserted.
			if (e.Kind == ItemKind.Text)
			{
				htmlEditorBrowser.SetSelectedText(e.ItemText);
			}
			else if (e.Kind != ItemKind.Sticker || !htmlEditorBrowser.DisableEmbedStickers)
			{
				// In Base64 mode a sticker is looked up by the key in its URL, saved as a
				// temporary PNG and inserted from that file. If the image is missing, or saving or
				// inserting throws, nothing is inserted.
				if (htmlEditorBrowser.InsertImagesAsBase64Encoded && e.Kind == ItemKind.Sticker)
				{
					var img = InternetProtocol.ImageProtocol.GetImage(InternetProtocol.ImageProtocol.GetKeyFromUrl(e.ItemText.AsSpan()));
					if (img != null)
					{
						// A random name stripped of its extension gets ".png", e.g.
						// "k2m4q9zt.png", inside the temporary files area.
						var fileName = TemporaryFilesManager.GetTemporaryFileName(Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + ".png");
						try
						{
							UIUtils.SaveImageToFile(img, fileName, ImageFormat.Png);
							htmlEditorBrowser.InsertImage(fileName);
						}
						catch
						{

						}
					}
				}
				else
				{
					// All other cases insert the item's HTML directly at the selection.
					htmlEditorBrowser.SetSelectedHtml(e.ItemHtml);
				}
			}
		}

		#endregion

		private void stripButton_PaintFormat_Click(object sender, System.EventArgs e)
		{
			htmlEditorBrowser.PaintFormat();
			OnFormattingApplied(this, e);
		}

		private void buttonImageOptions_DropDownOpening(object sender, CancelEventArgs e)
		{
			// Refreshes the checked and enabled states from the current image each time the
			// dropdown opens.
			updateImageAttributes(buttonImageOptions.DropDownItems);
		}

		private void menuItem_ImageOptions_Small_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.SetImageSize(ImageSize.Small);
		}

		private void menuItem_ImageOptions_Medium_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.SetImageSize(ImageSize.Medium);
		}

		private void menuItem_ImageOptions_Large_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.SetImageSize(ImageSize.Large);
		}

		private void menuItem_ImageOptions_Original_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.SetImageSize(ImageSize.Original);
		}

		private void menuItem_ImageOptions_Custom_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.ShowImageProperties();
		}

		private void menuItem_ImageOptions_Rotate_Left_Click(object sender, EventArgs e)
		{
			// Rotate270FlipNone turns the image 90° counter-clockwise, which is the "left"
			// rotation. Rotate90FlipNone below turns it clockwise.
			transformImage(RotateFlipType.Rotate270FlipNone);
		}

		private void menuItem_ImageOptions_Rotate_Right_Click(object sender, EventArgs e)
		{
			transformImage(RotateFlipType.Rotate90FlipNone);
		}

		private void menuItem_ImageOptions_Flip_Vertical_Click(object sender, EventArgs e)
		{
			transformImage(RotateFlipType.RotateNoneFlipY);
		}

		private void menuItem_ImageOptions_Flip_Horizontal_Click(object sender, EventArgs e)
		{
			transformImage(RotateFlipType.RotateNoneFlipX);
		}

		private void menuItem_ImageOptions_EditAltText_Click(object sender, EventArgs e)
		{
			htmlEditorBrowser.GetImageAttributes(imageProp =>
			{
				// The input box is pre-filled with the current alt text, and only OK writes the
				// result back.
				using (var f = new FormInputBox(Controls_base.ImageAltText, Controls_base.PleaseEnterImageAlternativeText, imageProp.Alt))
				{
					if (f.ShowDialog() == DialogResult.OK)
					{
						htmlEditorBrowser.SetImageAlt(f.Result);
					}
				}
			}, false);
		}

		private void menuItem_ImageOptions_SetDefault_Click(object sender, EventArgs e)
		{
			// Opens the settings UI at its "Compose" section.
			UISettingsManager.ShowSettings("Compose");
		}

		private string imageSizeToTag(ImageSize imageSize)
		{
			// The returned strings must equal the Tag values of the size menu items. Any size not
			// listed maps to null.
			switch (imageSize)
			{
				case ImageSize.Small: return "size_small";
				case ImageSize.Medium: return "size_medium";
				case ImageSize.Large: return "size_large";
				case ImageSize.Custom: return "size_custom";
				case ImageSize.Original: return "size_original";
			}

			return null;
		}

		private void updateImageAttributes(ToolStripItemCollection items)
		{
			htmlEditorBrowser.GetImageAttributes(imageProp =>
			{
				var checkedSize = imageSizeToTag(imageProp.ImageSize);
				string[] disabledItems = [];
				// A missing Src counts as SVG, so no size limits apply and rotate/flip are
				// disabled.
				var isSvg = imageProp.Src == null || HtmlEditorBrowser.IsSvgImage(imageProp.Src);
				if (!isSvg)
				{
					var maxImageSize = imageProp.MaxImageSize;
					// MaxImageSize disables the presets larger than it. Medium disables Large,
					// Small disables Large and Medium, and Original or Custom disables all three
					// presets. Large or any other value leaves them all enabled.
					switch (maxImageSize)
					{
						case ImageSize.Medium:
							disabledItems = [imageSizeToTag(ImageSize.Large)];
							break;
						case ImageSize.Small:
							disabledItems = [imageSizeToTag(ImageSize.Large), imageSizeToTag(ImageSize.Medium)];
							break;
						case ImageSize.Original:
						case ImageSize.Custom:
							disabledItems = [imageSizeToTag(ImageSize.Large), imageSizeToTag(ImageSize.Medium), imageSizeToTag(ImageSize.Small)];
							break;
					}
				}

				foreach (ToolStripItem item in items)
				{
					// Only menu items are touched, so separators are skipped. Null tags are
					// filtered from the disabled list, which means an item with no Tag is never
					// disabled.
					if (item is ToolStripMenuItem)
					{
						((ToolStripMenuItem)item).Checked = item.Tag as string == checkedSize;
						((ToolStripMenuItem)item).Enabled = !disabledItems.Where(t => t != null).Contains(item.Tag as string);
					}
				}
				// Rotate and flip are unavailable whenever the image is SVG or has no Src.
				menuItem_ImageOptions_Rotate.Enabled = menuItem_ImageOptions_Flip.Enabled = !isSvg;
			}, false);
		}

		private void transformImage(RotateFlipType rotateFlip)
		{
			htmlEditorBrowser.GetImageAttributes(imageProp =>
			{
				Stream imageStream = null;
				// The handler is picked from the image's URI through the virtual GetImageHandler.
				// A null handler means nothing is transformed.
				IImageHandler handler = GetImageHandler(imageProp.Src);

				try
				{
					if (handler != null)
					{
						// Remote images need confirmation. Answering anything but Yes returns
						// before the stream is opened, so the finally block has nothing to close.
						if (handler is MailClient.UI.Mail.ImageHandlers.RemoteImageHandler)
						{
							if (MailClient.Common.UI.MessageBox.Show(this, Controls_base.TheImageIsStoredRemotely,
								Controls_base.TransformImage, MessageBoxButtons.YesNo) != DialogResult.Yes)
								return;
						}

						imageStream = handler.GetDataStream();
						var extension = Path.GetExtension(handler.GetName());

						if (imageStream != null)
						{
							var newFileName = TemporaryFilesManager.GetTemporaryFileName(Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + extension);
							// Subtracting the stream position before decoding from the position
							// after decoding gives the byte length Image.FromStream consumed. That
							// length is passed to the Base64 encoder.
							var positionBeforeDecode = imageStream.Position;
                            using (var img = Image.FromStream(imageStream))
							{
								var originalSize = img.Size;
								img.RotateFlip(rotateFlip);

								// The setting chooses between an inline Base64 source and a
								// temporary file referenced by URI.
								if (WebBrowser.InsertImagesAsBase64Encoded)
								{
									var length = imageStream.Position - positionBeforeDecode;
									htmlEditorBrowser.SetImageSrcNoValidation(sb => img.GetBase64EncodedImageSource(sb, newFileName, length));
								}
								else
								{
									img.Save(newFileName);
									var newUri = "file://" + newFileName.Replace("\\", "/");
									htmlEditorBrowser.SetImageSrc(newUri);
								}

								// A 90° rotation swaps width and height, while flips keep the
								// size. A real size of 300×200 is set to width 200 and height 300.
								if (img.Size != originalSize)
								{
									htmlEditorBrowser.SetImageSize(new Size(imageProp.RealSize.Height, imageProp.RealSize.Width));
								}
							}
						}
					}
				}
				catch
				{
				}
				finally
				{
					// The stream goes back to the handler that opened it, even after an exception
					// or an early return.
					if (imageStream != null && handler != null)
					{
						handler.CloseDataStream(imageStream);
					}
				}
			}, true);
		}

		/// <summary>
		/// Virtual so a derived control can supply its own handler for a URI.
		/// </summary>
		protected virtual IImageHandler GetImageHandler(string uri) => ImageHandlerFactory.GetImageHandler(uri);

		private void createImageDropDown()
		{
			// The context submenu is cleared and rebuilt from the toolbar's image options on every
			// call, so it mirrors their current checked state.
			menuItem_Context_Image.DropDownItems.Clear();
			copyMenuItems(buttonImageOptions.DropDownItems, menuItem_Context_Image.DropDownItems);
		}

		private void copyMenuItems(ToolStripItemCollection source, ToolStripItemCollection destination)
		{
			foreach (ToolStripItem item in source)
			{
				if (item is ToolStripSeparator)
				{
					destination.Add(new ToolStripSeparator());
				}
				else
				{
					// Each copy forwards its click to the original item through PerformClick, so
					// the original's handlers run. Tag and Checked are copied, and submenus are
					// copied recursively.
					var newItem = destination.Add(item.Text, null, (a, b) =>
					{
						item.PerformClick();
					});

					newItem.Tag = item.Tag;

					if (item is ToolStripMenuItem)
					{
						((ToolStripMenuItem)newItem).Checked = ((ToolStripMenuItem)item).Checked;

						if (((ToolStripMenuItem)item).HasDropDownItems)
						{
							copyMenuItems(((ToolStripMenuItem)item).DropDownItems, ((ToolStripMenuItem)newItem).DropDownItems);
						}
					}
				}
			}
		}

		private void setTextAlignButton()
		{
			// Items are cast to ToolStripMenuItemEx. The first checked item wins and ends the
			// loop, and with none checked the button keeps its look. An ImageList takes precedence
			// over a single Image.
			foreach (ToolStripMenuItemEx item in stripButton_TextAlign.DropDownItems)
			{
				if (item.Checked)
				{
					if (item.ImageList != null)
						stripButton_TextAlign.ImageList = item.ImageList;
					else
						stripButton_TextAlign.Image = item.Image;

					stripButton_TextAlign.Text = item.Text;
					return;
				}
			}
		}

		private void updatePastePopupButton()
		{
			// HTML/RTF counts 2, text 2 and bitmap 1, and the popup shows only when the total
			// exceeds 1. A bitmap alone (1) hides it, while text alone (2) shows it with
			// Text|Options.
			var availableFormats = PasteFormat.None;

			int dataCount = 0;

			try
			{
				// An ExternalException from clipboard access is caught, and formats found before
				// it still count.
				var dataObject = BaseDataObject.GetClipboardDataObject();

				if (dataObject.GetDataPresent(DataFormats.Html) ||
					dataObject.GetDataPresent(DataFormats.Rtf))
				{
					availableFormats |= PasteFormat.Html;
					availableFormats |= PasteFormat.Options;
					dataCount += 2;
				}

				if (dataObject.GetDataPresent(DataFormats.Text))
				{
					availableFormats |= PasteFormat.Text;
					availableFormats |= PasteFormat.Options;
					dataCount += 2;
				}

				if (dataObject.GetDataPresent(DataFormats.Bitmap))
				{
					availableFormats |= PasteFormat.Image;
					dataCount++;
				}
			}
			catch (ExternalException)
			{
			}

			if (dataCount <= 1)
			{
				hidePastePopup();
				return;
			}

			// Formats are assigned at once, but position and visibility are applied later through
			// BeginInvoke, once the coordinates come back.
			updatePasteButtonPosition();

			buttonPaste.AvailableFormats = availableFormats;
		}

		private void updatePasteButtonPosition()
		{
			// The typeof guard avoids an error when the page lacks the function. In that case
			// coords is null, the index is 0 and the popup hides.
			var script = "if (typeof(getSelectionCoords) !== 'undefined') getSelectionCoords();";
			WebBrowser.EvaluateJavaScript(script, message => 
			{ 
				using var arguments = message.Arguments;
				var coords = arguments.GetString(0);
				// Expects "x|y". The separator index must be above 0, so a missing '|' (-1), a
				// null result or a leading '|' hides the popup. For example, "120|48" gives x=120,
				// y=48, and an unparsable part stays 0.
				var index = coords?.IndexOf('|') ?? 0;
				if (index > 0)
				{
					int.TryParse(coords.Substring(0, index), out int x);
					int.TryParse(coords.Substring(index + 1), out int y);

					// The page coordinates are passed through ScaleUtils.Scale for this control
					// before the button is placed.
					x = ScaleUtils.Scale(this, x);
					y = ScaleUtils.Scale(this, y);

					// Clamps the button inside the browser's right and bottom edges. With Left 0,
					// Right 800, a 30-pixel button and x=790, X becomes min(790, 770) = 770.
					var location = new Point(Math.Min(x + WebBrowser.Left, WebBrowser.Right - buttonPaste.Width), 
						Math.Min(y + WebBrowser.Top, WebBrowser.Bottom - buttonPaste.Height));

					// The button is changed inside BeginInvoke, so the work is posted to the
					// control's thread rather than done in the JavaScript callback.
					BeginInvoke(() =>
					{
						// The button is hidden when it would not sit below the edit toolbar. An
						// open dropdown is then closed so it is not left floating.
						buttonPaste.Visible = location.Y > toolStrip_Edit.Bottom;
						buttonPaste.Location = location;
						buttonPaste.Enabled = true;

						if (buttonPaste.DropDown != null && buttonPaste.DropDown.Visible &&
						!buttonPaste.Visible)
						{
							buttonPaste.DropDown.Close();
						}
					});
				}
				else
				{
					// A reply with no usable separator hides the popup.
					hidePastePopup();
				}
			});
		}
	}
}
