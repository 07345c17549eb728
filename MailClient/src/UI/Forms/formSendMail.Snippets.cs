/*
 * Builds and handles the compose window's signature and quick-text menus, and inserts snippet HTML
 * into the message editor. The same snippet lists from Program.Snippets fill three menus: the
 * toolbar drop-down, the main Insert menu and the editor's own menu when it exists. The chosen
 * signature is kept in stripButton_Signatures.Tag as a Snippet, the string "None" or "Default",
 * and null counts as "Default". selectSignatureItem writes that tag, reloadDropDownButtonSignature
 * restores check marks from it, and getSelectedSignature resolves it to a snippet, which
 * refreshSignature passes to ReplaceSignature. Quick texts go through AddQuickText, which adds
 * scoped styles and runs the editor's placeholder scripts; small helpers add recipients and show
 * the Cc/Bcc fields.
 */
using MailClient.Accounts;
using MailClient.Accounts.Mail;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls;
using MailClient.Common.UI.Controls.ContactControl;
using MailClient.Common.UI.Controls.ControlToolStrip;
using MailClient.Common.UI.Controls.Editor;
using MailClient.Common.UI.Monitors;
using MailClient.Common.UI.Security;
using MailClient.Contact;
using MailClient.Filters;
using MailClient.HtmlConversion;
using MailClient.HtmlOperations;
using MailClient.Import.Data;
using MailClient.Import.Data.LoadEml;
using MailClient.Import.Data.LoadEml.Imap;
using MailClient.Import.Data.LoadEml.OfflineStorage;
using MailClient.Import.IO.Feed;
using MailClient.Interop;
using MailClient.Mail;
using MailClient.Mail.Data;
using MailClient.Mail.Data.Sanitize;
using MailClient.Mail.Data.Serialization;
using MailClient.Mail.Data.SMime;
using MailClient.Mail.Events;
using MailClient.Mail.Security;
using MailClient.Resources.UI;
using MailClient.Security;
using MailClient.Security.Windows;
using MailClient.Settings.Client.Data;
using MailClient.Storage.Application.Contact;
using MailClient.Storage.Application.CustomAction;
using MailClient.Storage.Application.Snippet;
using MailClient.Storage.CustomAction;
using MailClient.Storage.Data;
using MailClient.Storage.Database;
using MailClient.Storage.Mail.Attachment.Data;
using MailClient.Storage.Mail.Attachment.Data.Filestream;
using MailClient.Storage.Mail.Attachment.Data.Filesystem;
using MailClient.Storage.Mail.Data;
using MailClient.Storage.Mail.Data.CalendarItem;
using MailClient.Storage.Mail.Data.MailItem;
using MailClient.Storage.Mail.Header.Data;
using MailClient.Storage.Mail.Monitor;
using MailClient.Storage.Settings.ContactUi.Clients;
using MailClient.Storage.Settings.ContactUi.Columns;
using MailClient.Storage.Snippet.Data;
using MailClient.UI.Categories;
using MailClient.UI.Controls;
using MailClient.UI.Controls.Compose;
using MailClient.UI.Controls.Editor;
using MailClient.UI.Forms.Dialogs;
using MailClient.UI.Forms.Dialogs.CustomAction;
using MailClient.UI.Forms.Dialogs.DlpPolicy;
using MailClient.UI.Mail;
using MailClient.UI.Mail.Composing;
using MailClient.UI.Mail.Rendering;
using MailClient.UI.Presenters;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Timers;
using System.Windows.Forms;
using ToolStripItem = System.Windows.Forms.ToolStripItem;

namespace MailClient.UI.Forms {
    public partial class formSendMail : BorderlessBaseFormWithToolbar, ICategoryGroupEditable, IToolStripEditable,IEnvelopeFactory, IComposeWindowEncryptionButtons {
        /// <summary>
        /// Select the signature from the stipDropDownButton_Signatures.
        /// </summary>
        /// <param name="item">
        /// The item.
        /// </param>
        private void selectSignatureItem(ToolStripMenuItem item) {
            // The string tags are the markers assigned in reloadDropDownButtonSignature. "Manage"
            // opens the signature editor and rebuilds the menus only when the dialog reports a
            // change, so otherwise the current check marks stay as they are.
            if (string.Equals(item.Tag as string, "Manage")) {
                using (FormSnippets dialog = new FormSnippets(SnippetType.Signature)) {
                    dialog.ShowDialog(this);

                    if (dialog.WasChanged) {
                        this.reloadDropDownButtonSignature();
                    }
                }
            } else if (string.Equals(item.Tag as string, "Library")) {
                using (FormSnippetLibrary dialog = new FormSnippetLibrary(SnippetType.Signature)) {
                    // Both an OK result and a chosen snippet are needed; cancelling or choosing
                    // nothing leaves the menus and the message untouched.
                    if (dialog.ShowDialog(this) == DialogResult.OK && dialog.SelectedSnippet != null) {
                        var res = MailClient.Common.UI.MessageBox.Show(this, Resources.UI.Forms.ComposeAddFromSignatureLibraryDescription, Resources.UI.Forms.ComposeAddFromSignatureLibraryTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                        // Any result other than Yes or No ends the handler without applying the
                        // library snippet.
                        if (res != DialogResult.Yes && res != DialogResult.No) {
                            return;
                        }

                        // Yes stores the library snippet among the user's own snippets and selects
                        // it through the menu. No applies it to this message only, without adding
                        // it to Program.Snippets.
                        if (res == DialogResult.Yes) {
                            using (var subDlg = new FormInputBox(MailClient.Resources.UI.Forms.Name, MailClient.Resources.UI.Forms.Name, dialog.SelectedSnippet.Name)) {
                                subDlg.ShowDialog(this);

                                // The input box starts with the library name, and its Result
                                // becomes the stored name.
                                dialog.SelectedSnippet.Name = subDlg.Result;

                                // The returned snippet's UniqueId is used below to find its item
                                // in the menu that is about to be rebuilt.
                                var newSnippet      = Program.Snippets.AddAndReturn(dialog.SelectedSnippet);

                                this.reloadDropDownButtonSignature();

                                // PerformClick raises the Click event of the matching rebuilt
                                // item, which is wired to signatureMenuItem_Click. Only top-level
                                // items are scanned, so the copies nested under the
                                // insert-on-caret entry are never matched here.
                                foreach (ToolStripItem dropDownItem in this.stripButton_Signatures.DropDownItems) {
                                    if (dropDownItem.Tag is MailClient.Storage.Application.Snippet.Snippet snippet) {
                                        if (snippet.UniqueId == newSnippet.UniqueId) {
                                            dropDownItem.PerformClick();
                                            break;
                                        }
                                    }
                                }
                            }
                        } else {
                            // The tag of stripButton_Signatures is not changed on this path. A
                            // later refreshSignature would therefore replace this signature with
                            // the one the tag resolves to.
                            var snippet = dialog.SelectedSnippet;

                            this.ReplaceSignature(snippet);
                        }

                    }
                }
            } else if (!string.Equals(item.Tag as string, "InsertOnCaret")) {
                // Gather all signature menu items:
                var menuItems = new List<ToolStripItem>();

                // Items from every signature menu are collected so that the check marks stay in
                // step across the toolbar, the main Insert menu and the editor menu.
                menuItems.AddRange(this.stripButton_Signatures.DropDownItems.Cast<ToolStripItem>());
                menuItems.AddRange(this.menuItem_Main_Insert_Signature.DropDownItems.Cast<ToolStripItem>());

                var editorSignatureItem = this.getEditorSignatureMenuItem();

                // The editor menu item may be absent, in which case only the two other menus are
                // synchronised.
                if (editorSignatureItem != null) {
                    menuItems.AddRange(editorSignatureItem.DropDownItems.Cast<ToolStripItem>());
                }

                foreach (var menuItem in menuItems) {
                    // Separators are skipped because they are not ToolStripMenuItem. String tags
                    // such as "Default" compare by value, while Snippet tags use Snippet's own
                    // Equals.
                    if (menuItem is ToolStripMenuItem checkableItem && item.Tag != null) {
                        checkableItem.Checked = item.Tag.Equals(checkableItem.Tag);
                    }
                }

                // The tag, not the menu item, is what getSelectedSignature and the menu rebuild
                // read back later, so the choice survives a reload of the menus.
                this.stripButton_Signatures.Tag = item.Tag;

                this.refreshSignature();
            }
        }

        /// <summary>
        /// Replace the current signature with the currently selected one.
        /// Based on the selected ToolStripItem
        /// </summary>
        private void refreshSignature() {
            // While the form is still initializing, the message body is not touched.
            if (this.initializing)
                return;

            MailClient.Storage.Application.Snippet.Snippet signature;

            // On false the current signature stays. The "None" case returns true with a null
            // snippet, so ReplaceSignature is then called with null.
            if (this.getSelectedSignature(out signature))
                this.ReplaceSignature(signature);
        }

        /// <summary>
        /// Get the selected signature object from the selected item in the stripButton_Signatures based
        /// on <see cref="sendResponseType"/>
        /// </summary>
        /// <param name="signature">
        /// The signature.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/> indicating if any signature got selected
        /// </returns>
        private bool getSelectedSignature(out MailClient.Storage.Application.Snippet.Snippet signature) {
            // A Snippet in the tag is an explicit user choice and is returned at once.
            signature = this.stripButton_Signatures.Tag as MailClient.Storage.Application.Snippet.Snippet;

            if (signature != null) {
                return true;
            }

            // A null tag, or any tag that is not a string, is handled as "Default".
            string tag = this.stripButton_Signatures.Tag as string ?? "Default";

            switch (tag) {
                case "None":
                    // A specific sender wants no signature
                    return true;

                case "Default":
                    // "Default" resolves through the selected account's signature preset for the
                    // chosen sender address. That address is null when no mail address is
                    // selected, and it is passed on as null.
                    MailAccount account = this.stripButton_Accounts.SelectedAccount;

                    if (account != null) {
                        var sender = this.stripButton_Accounts.SelectedMailAddress?.Sender?.Address;

                        SignaturePreset preset = account.MailConfiguration.GetSignaturePresetForEmailAddress(sender);

                        // Template messages use the preset's New signature. A response type not
                        // named in these branches leaves signature null but still returns true.
                        if (this.sendResponseType == SendResponseType.New || this.sendResponseType == SendResponseType.Template) {
                            signature = Program.Snippets.GetByUniqueId(preset.New);
                        } else if (this.sendResponseType == SendResponseType.Reply) {
                            signature = Program.Snippets.GetByUniqueId(preset.Reply);
                        } else if (this.sendResponseType == SendResponseType.Forward) {
                            signature = Program.Snippets.GetByUniqueId(preset.Forward);
                        } else if (this.sendResponseType == SendResponseType.Invitation) {
                            // Don't append the signature
                            return false;
                        }

                        // A regular sender is selected
                        return true;
                    }

                    // With no account selected, the method falls through to return false and the
                    // message keeps its current signature.
                    break;

                default:
                    // Any other string in the tag throws, so only "Default", "None" or a Snippet
                    // may ever be stored there.
                    throw new NotImplementedException("Missing Signature Option");
            }

            return false;
        }

        /// <summary>
        /// Reload the snippets for signatures.
        /// </summary>
        private void reloadDropDownButtonSignature()
        {
            // The toolbar menu is rebuilt first. If its rebuild clears the tag, the later menus
            // also fall back to checking their first item.
            this.reloadDropDownButtonSignature(this.stripButton_Signatures.DropDownItems);
            this.reloadDropDownButtonSignature(this.menuItem_Main_Insert_Signature.DropDownItems);

            ToolStripMenuItem editorSignatureItem = this.getEditorSignatureMenuItem();

            if (editorSignatureItem != null) {
                this.reloadDropDownButtonSignature(editorSignatureItem.DropDownItems);
            }
        }

        /// <summary>
        /// Reload the snippets for signatures.
        /// </summary>
        /// <param name="dropDownItems">
        /// The drop down items to reload.
        /// </param>
        private void reloadDropDownButtonSignature(ToolStripItemCollection dropDownItems)
        {
            // Remove all current menu items
            dropDownItems.Clear();

            // Load the current snippets from database
            IReadOnlyList<MailClient.Storage.Application.Snippet.Snippet> snippets = Program.Snippets.SortedSignatures;

            // Check if any snippets are there
            if (snippets.Count > 0)
            {
                // Add menu item for the default signature
                {
                    // "Default" and "None" are listed only when at least one signature exists;
                    // with none, only Library and Manage remain.
                    dropDownItems.Add(new MailClient.Common.UI.Controls.ToolStripMenuItemEx(Resources.UI.Forms.DefaultSignature, null, this.signatureMenuItem_Click) { Tag = "Default" });
                    dropDownItems.Add(new MailClient.Common.UI.Controls.ToolStripMenuItemEx(Resources.UI.Forms.None, null, this.signatureMenuItem_Click) { Tag = "None" });
                    dropDownItems.Add(new ToolStripSeparator());
                }

                // Go through all signature items
                {
                    // The counter gives the first nine signatures Alt shortcuts. Because + binds
                    // tighter than |, index 0 yields Alt+D1 and index 8 yields Alt+D9; from the
                    // tenth signature on, no shortcut is assigned.
                    Int32 currentSignatureIndex = 0;

                    foreach (MailClient.Storage.Application.Snippet.Snippet signature in snippets) {
                        var signatureItem = new MailClient.Common.UI.Controls.ToolStripMenuItemEx(signature.Name.EscapeAmpersand()) { Tag = signature };

                        if (currentSignatureIndex < 9) {
                            signatureItem.ShortcutKeys = Keys.Alt | Keys.D1 + currentSignatureIndex;
                        }

                        dropDownItems.Add(signatureItem);
                        // The handler is attached after the item is added, whereas the fixed
                        // entries get it through the constructor; both routes lead to
                        // signatureMenuItem_Click.
                        signatureItem.Click += this.signatureMenuItem_Click;
                        currentSignatureIndex++;
                    }

                    dropDownItems.Add(new ToolStripSeparator());
                }

                // Handle insert on caret menu item with sub entries for all signatures
                {
                    // The nested items get no Click handler; clicks on them reach
                    // insertOnCaretMenuItem_DropDownItemClicked through the parent.
                    // selectSignatureItem ignores the "InsertOnCaret" tag, so using this entry
                    // never changes the selected signature.
                    var menuItem_Insert = new MailClient.Common.UI.Controls.ToolStripMenuItemEx(Resources.UI.Forms.InsertSignatureOnCaret) { Tag = "InsertOnCaret" };

                    menuItem_Insert.DropDownItemClicked += this.insertOnCaretMenuItem_DropDownItemClicked;

                    foreach (MailClient.Storage.Application.Snippet.Snippet signature in snippets) {
                        ToolStripMenuItem signatureItem = new MailClient.Common.UI.Controls.ToolStripMenuItemEx(signature.Name.EscapeAmpersand()) { Tag = signature };

                        menuItem_Insert.DropDownItems.Add(signatureItem);
                    }

                    dropDownItems.Add(menuItem_Insert);
                    dropDownItems.Add(new ToolStripSeparator());
                }
            }

            // Add menu items for Library and Manage
            {
                dropDownItems.Add(new MailClient.Common.UI.Controls.ToolStripMenuItemEx(MailClient.Resources.UI.Controls_base.SignatureLibrary + "…", null, this.signatureMenuItem_Click) { Tag = "Library" });
                dropDownItems.Add(new MailClient.Common.UI.Controls.ToolStripMenuItemEx(Resources.UI.Forms.Manage2, null, this.signatureMenuItem_Click) { Tag = "Manage" });
            }

            // Now search if a custom signature should be used - instead of signatures from settings
            Boolean hasItemSelected = false;

            // The previous choice is checked again only if its tag equals the tag of a freshly
            // built item. For a Snippet that depends on Snippet.Equals matching one of the newly
            // listed snippets.
            if (this.stripButton_Signatures.Tag != null) {
                foreach (ToolStripItem dropDownItem in dropDownItems) {
                    if (dropDownItem is ToolStripMenuItem menuItem && this.stripButton_Signatures.Tag.Equals(menuItem.Tag)) {
                        menuItem.Checked = true;
                        hasItemSelected = true;
                        break;
                    }
                }
            }

            // No pre selection happened -> Select default menu item (forced item)
            if (!hasItemSelected && dropDownItems.Count > 2) {
                ((ToolStripMenuItem)dropDownItems[0]).Checked = true;

                // Clearing the tag makes getSelectedSignature treat the choice as "Default",
                // matching the item just checked.
                this.stripButton_Signatures.Tag = null;

                // Also reset the InsertOnCaret tag as we selected some other item
                this.menuItem_Main_Insert_Signature.Tag = null;
            }
        }

        /// <summary>
        /// Reload the drop down button quick texts.
        /// </summary>
        private void reloadDropDownButtonQuickText()
        {
            // Quick texts are rebuilt in the same three menus as signatures, with the editor menu
            // again being optional.
            this.reloadDropDownButtonQuickText(this.stripButton_QuickTexts.DropDownItems);
            this.reloadDropDownButtonQuickText(this.menuItem_Main_Insert_QuickText.DropDownItems);

            ToolStripMenuItem editorQuickTextItem = this.getEditorQuickTextMenuItem();

            if (editorQuickTextItem != null) {
                this.reloadDropDownButtonQuickText(editorQuickTextItem.DropDownItems);
            }
        }

        /// <summary>
        /// Reload the drop down button quick texts.
        /// </summary>
        /// <param name="dropDownItems">
        /// The drop down items to reload.
        /// </param>
        private void reloadDropDownButtonQuickText(ToolStripItemCollection dropDownItems) {
            // Remove all current menu items
            dropDownItems.Clear();

            // Load the current snippets from database
            IReadOnlyList<MailClient.Storage.Application.Snippet.Snippet> quickTexts = Program.Snippets.SortedQuickTexts;

            // Check if any snippets are there
            if (quickTexts.Count > 0) {
                // The first nine quick texts get Ctrl+1 to Ctrl+9, the same index arithmetic as
                // the Alt shortcuts for signatures, so the two never collide.
                Int32 currentQuickTextIndex = 0;

                // Go through all quick text items
                foreach (MailClient.Storage.Application.Snippet.Snippet quickText in quickTexts) {
                    var quickTextItem = new MailClient.Common.UI.Controls.ToolStripMenuItemEx(quickText.Name.EscapeAmpersand()) { Tag = quickText };
                    if (currentQuickTextIndex < 9) {
                        quickTextItem.ShortcutKeys = Keys.Control | Keys.D1 + currentQuickTextIndex;
                    }
                    dropDownItems.Add(quickTextItem);
                    quickTextItem.Click += this.stripDropDownButton_QuickTexts_MenuItem_Click;
                    currentQuickTextIndex++;
                }

                // The separator is added only when quick texts exist, so an empty list shows just
                // Library and Manage.
                dropDownItems.Add(new ToolStripSeparator());
            }

            // Add menu items for Library and Manage
            dropDownItems.Add(new MailClient.Common.UI.Controls.ToolStripMenuItemEx(MailClient.Resources.UI.Controls_base.QuickTextLibrary + "…", null, this.stripDropDownButton_QuickTexts_MenuItem_Click) { Tag = "Library" });
            dropDownItems.Add(new MailClient.Common.UI.Controls.ToolStripMenuItemEx(Resources.UI.Forms.Manage2, null, this.stripDropDownButton_QuickTexts_MenuItem_Click) { Tag = "Manage" });
        }

        /// <summary>
        /// Event after stripDropDownButton_QuickTexts for quick texts has been clicked.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void stripDropDownButton_QuickTexts_MenuItem_Click(object sender, EventArgs e)
        {
            // If the sender is not a menu item, item is null; the null-conditional checks below
            // then match nothing and the click is ignored.
            var item = sender as ToolStripMenuItem;

            // An item tagged with a snippet inserts it at once; the string tags below only open
            // dialogs.
            if (item?.Tag is MailClient.Storage.Application.Snippet.Snippet snippet) {
                this.AddQuickText(snippet);

                return;
            }

            // The editor for quick texts is opened, and the three menus are rebuilt only if
            // something was changed.
            if (string.Equals(item?.Tag as string, "Manage")) {
                using (FormSnippets dialog = new FormSnippets(SnippetType.QuickText)) {
                    dialog.ShowDialog(this);

                    if (dialog.WasChanged) {
                        this.reloadDropDownButtonQuickText();
                    }
                }

                return;
            } else if (string.Equals(item?.Tag as string, "Library")) {
                using (FormSnippetLibrary dialog = new FormSnippetLibrary(SnippetType.QuickText)) {
                    if (dialog.ShowDialog(this) == DialogResult.OK && dialog.SelectedSnippet != null) {
                        // Unlike the signature path, the snippet is inserted at the end for both
                        // Yes and No; Yes additionally saves it under a chosen name and rebuilds
                        // the menus.
                        var res = MailClient.Common.UI.MessageBox.Show(this, Resources.UI.Forms.ComposeAddFromQuickTextLibraryDescription, Resources.UI.Forms.ComposeAddFromQuickTextLibraryTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                        if (res != DialogResult.Yes && res != DialogResult.No) {
                            return;
                        }

                        if (res == DialogResult.Yes) {
                            using (var subDlg = new FormInputBox(MailClient.Resources.UI.Forms.Name, MailClient.Resources.UI.Forms.Name, dialog.SelectedSnippet.Name)) {
                                subDlg.ShowDialog(this);

                                dialog.SelectedSnippet.Name = subDlg.Result;

                                // Add is enough here because, unlike for signatures, no menu item
                                // has to be found and clicked afterwards.
                                Program.Snippets.Add(dialog.SelectedSnippet);

                                this.reloadDropDownButtonQuickText();
                            }
                        }

                        // The library snippet is inserted into the message whether or not it was
                        // saved.
                        this.AddQuickText(dialog.SelectedSnippet);
                    }
                }
            }
        }

        /// <summary>
        /// Inserts a quick text (with its styles for HTML messages)
        /// </summary>
        public void AddQuickText(MailClient.Storage.Application.Snippet.Snippet quickText) {

            // A body that is empty or only whitespace inserts nothing, and the placeholder scripts
            // are not run.
            if (string.IsNullOrWhiteSpace(quickText.Body)) {
                return;
            }
            // Styles are added only for HTML messages. The same random id goes to
            // CssUtils.WrapStyles and becomes the id of the wrapping span, which ties the inserted
            // style block to this fragment.
            if (this.messageFormat == MessageFormatType.Html && !string.IsNullOrEmpty(quickText.Styles)) {

                string id = HtmlUtils.GetRandomTagId();
                this.controlMessageEditor.WebBrowser.InsertStyle(CssUtils.WrapStyles(quickText.Styles, id));
                this.controlMessageEditor.WebBrowser.SetSelectedHtml($"<span id=\"{id}\">{this.getConvertedSnippetHtml(quickText.Body)}</span>");
            } else { 
                // Without styles, or in plain-text mode, the converted body replaces the current
                // selection without any wrapper.
                this.controlMessageEditor.WebBrowser.SetSelectedHtml(this.getConvertedSnippetHtml(quickText.Body));
            }

            // The typeof checks keep the script from failing when the editor page does not define
            // these functions. Placeholder callbacks are set up after every insertion, while
            // findNextPlaceholder is called only when the body contains the "_em_placeholder"
            // marker.
            this.controlMessageEditor.WebBrowser.ExecuteJavaScript("if (typeof(addPlaceholderCallbacks) !== 'undefined') addPlaceholderCallbacks();");
            if (quickText.Body.Contains("_em_placeholder")) {
                this.controlMessageEditor.WebBrowser.ExecuteJavaScript("if (typeof(findNextPlaceholder) !== 'undefined') findNextPlaceholder(false);");
            }
        }

        /// <summary>
        /// Converts snippet HTML for the current message format. Empty input gives an empty string,
        /// plain-text messages get MakePlainHtmlFragment, and HTML messages get emoticon
        /// replacement at the window's scale factor when the setting is on; otherwise the HTML is
        /// returned as is.
        /// </summary>
        private string getConvertedSnippetHtml(string html) {
            if (string.IsNullOrEmpty(html)) {
                return string.Empty;
            }

            if (this.messageFormat == MessageFormatType.Plain) {
                return MailClient.HtmlConversion.HtmlConversion.MakePlainHtmlFragment(html);
            }

            if (Program.Settings.ReplaceEmoticonsOnRead) {
                return Program.EmoticonManager.ReplaceEmoticonsInHtmlFragment(html, this.GetScaleFactor());
            }

            return html;
        }

        /// <summary>
        /// Adds an contact to the recipients list.
        /// </summary>
        /// <param name="contact">
        /// The contact.
        /// </param>
        public void AddContactAsRecipient(MailClient.Storage.Application.Contact.ContactItem contact) {
            // The contact is added to the To field only.
            this.textTo.AddContact(contact, false);
        }

        /// <summary>
        /// Adds a mail address as recipient.
        /// </summary>
        /// <param name="mailAddress">
        /// The mail address.
        /// </param>
        public void AddMailAddressAsRecipient(MailClient.Mail.MailAddress mailAddress) {
            // The address goes into the To field only; Cc and Bcc are not touched.
            this.textTo.AddMailAddress(mailAddress, false, false);
        }

        /// <summary>
        /// Shows the CC / BCC input fields.
        /// </summary>
        public void ShowCcBcc()
        {
            // Suspending layout makes the visibility and size changes below take effect in a
            // single layout pass at ResumeLayout.
            this.SuspendLayout();

            this.textTo.ContainedControl.Visible = false;

            // Both lookup buttons and both address fields are made visible together in one chained
            // assignment.
            this.toolStripLookButtonCc.Visible = this.toolStripLookButtonBcc.Visible = this.textCC.Visible = this.textBCC.Visible = true;

            ControlToolStripButton[] buttons = { this.toolStripLookButtonCc,  this.toolStripLookButtonBcc };

            // Set the min height so the buttons and the subject have the same height.
            foreach (ControlToolStripButton button in buttons) {
                // Each button's minimum height is set to the subject box's current height, so the
                // Cc and Bcc rows line up with the subject row.
                button.MinimumSize = new Size(0, this.textSubject.Height);
            }

            this.ResumeLayout();
        }
    }
}
