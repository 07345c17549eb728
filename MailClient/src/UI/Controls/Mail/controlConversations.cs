/*
 * Handlers for the conversation list's filter context menu and quick-text reply submenus, plus
 * disposal of the control. Each flag filter toggles: clicking a checked item removes the filter,
 * while clicking an unchecked one clears the other check marks, checks itself and applies an
 * ItemFlagsQuery for one flag value through ChangeFilter. The quick-text submenus are rebuilt each
 * time they open, and each entry runs a reply action with the chosen snippet.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using MailClient.ApplicationServices;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls;
using MailClient.Storage;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Snippet;
using MailClient.Storage.Data;
using MailClient.Storage.Filter;
using MailClient.Storage.Long;
using MailClient.Storage.Query;
using MailClient.UI.Categories;

namespace MailClient.UI.Controls.Mail;

public partial class controlConversations : controlConversationsNonGenericParent, ICategoryGroupEditable, IControlWithPopup
{
	private void menuItem_Filter_Invitations_Click(object sender, EventArgs e)
	{
		// A click on an already checked filter turns it off instead of applying it again.
		if (menuItem_Filter_Invitations.Checked)
		{
			DismissFilter();
			return;
		}
		// Clears the check marks on the other filter items first, so only this item shows as
		// active.
		ResetFilterContextChecked();
		menuItem_Filter_Invitations.Checked = true;
		ItemFlagsQuery query = new ItemFlagsQuery((ItemFlags)134217728L);
		// The clicked item's text becomes the filter's display name.
		ChangeFilter(new Filter(query, ((ToolStripMenuItemEx)sender).Text.EnsureNotNull()));
	}

	private void menuItem_Filter_WithNote_Click(object sender, EventArgs e)
	{
		if (menuItem_Filter_WithNote.Checked)
		{
			DismissFilter();
			return;
		}
		ResetFilterContextChecked();
		menuItem_Filter_WithNote.Checked = true;
		ItemFlagsQuery query = new ItemFlagsQuery((ItemFlags)2147483648L);
		ChangeFilter(new Filter(query, ((ToolStripMenuItemEx)sender).Text.EnsureNotNull()));
	}

	private void menuItem_Filter_TrackingPixel_Click(object sender, EventArgs e)
	{
		if (menuItem_Filter_TrackingPixel.Checked)
		{
			DismissFilter();
			return;
		}
		ResetFilterContextChecked();
		menuItem_Filter_TrackingPixel.Checked = true;
		ItemFlagsQuery query = new ItemFlagsQuery((ItemFlags)1073741824L);
		ChangeFilter(new Filter(query, ((ToolStripMenuItemEx)sender)?.Text ?? string.Empty));
	}

	/// <summary>
	/// Forwards to the Tag handler with menuItem_Filter_Tag rather than the actual sender.
	/// </summary>
	private void menuItem_Filter_TagOption_CategoriesChanged(object sender, EventArgs e)
	{
		OnMenuItem_Filter_Tag_CategoriesChanged(menuItem_Filter_Tag, e);
	}

	private void menuItem_Filter_Tag_Click(object sender, EventArgs e)
	{
		if (menuItem_Filter_Tag.Checked)
		{
			// Closes the filter context menu before removing the filter.
			menuStripFilterContext?.Close();
			DismissFilter();
		}
	}

	private void ReplyWithQuickTextsOpening(object? sender, EventArgs e)
	{
		ReplyWithQuickTextsOpeningWithAction(UI.Mail.CommonOperations.MailActionType.ReplyWithQuickText, sender);
	}

	private void ReplyAllWithQuickTextsOpening(object? sender, EventArgs e)
	{
		ReplyWithQuickTextsOpeningWithAction(UI.Mail.CommonOperations.MailActionType.ReplyAllWithQuickText, sender);
	}

	private void ReplyWithQuickTextsOpeningWithAction(UI.Mail.CommonOperations.MailActionType action, object? sender)
	{
		ToolStripMenuItemEx? menuItem = sender as ToolStripMenuItemEx;
		if (menuItem != null)
		{
			// The submenu is cleared and refilled on every opening, so it lists the current quick
			// texts, and each entry's callback captures this action type.
			menuItem.DropDownItems.Clear();
			menuItem.DropDownItems.AddRange(MailClient.Program.Snippets.QuickTextMenuItems(delegate(Snippet quickText)
			{
				ReplyWithQuickText(action, quickText);
			}));
			// With no quick texts, a disabled placeholder item stops the submenu from being empty.
			if (menuItem.DropDownItems.Count == 0)
			{
				ToolStripMenuItemEx emptyItem = new ToolStripMenuItemEx(Resources.UI.Forms.NoQuickTextFound);
				emptyItem.Enabled = false;
				menuItem.DropDownItems.Add(emptyItem);
			}
		}
	}

	private async void ReplyWithQuickText(UI.Mail.CommonOperations.MailActionType action, Snippet quickText)
	{
		// Passes the chosen snippet with the smart reply form enabled.
		await PerformMailAction(canContinue: true, action, null, null, showSmartReplyForm: true, quickText);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			// Detaches from the global settings and locale events so they no longer hold or call
			// into the disposed control.
			MailClient.Program.Settings.ValueStored -= Settings_ValueStored;
			CleanUnreadFolder();
			classificationsMenuItem.DropDownOpening -= ClassificationsMenuItem_DropDownOpening;
			MailClient.Common.UI.SystemEvents.LocaleChanged -= SystemEvents_LocaleChanged;
			if (components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose(disposing);
		// Volatile.Write makes the value 1 visible to threads that read abortItemCount, even after
		// base disposal has run.
		Volatile.Write(ref abortItemCount, 1);
	}
}
