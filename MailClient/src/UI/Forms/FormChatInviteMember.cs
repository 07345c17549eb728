/*
 * A modal dialog where the user picks an IM account from a combo box drawn as a grid, with avatar
 * and name columns, and enters contacts in a contact text box whose suggestions depend on that
 * account. Three static entry points set it up differently. ShowNewMessage acts on the result
 * itself by opening a chat or multichat. ShowInviteMember and ShowAccountSelection return the
 * closed form so the caller can read SaveClicked, SelectedAccount and SelectedContacts. Each
 * account change goes through OnSelectedAccountChanged, and the selectAccount flag switches the
 * dialog into channel-account mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MailClient.Accounts;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls;
using MailClient.Common.UI.Controls.ControlTextBox;
using MailClient.Contact;
using MailClient.IM;
using MailClient.Resources.UI;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Contact;
using MailClient.Storage.Query.TextConversion;
using MailClient.UI.Controls.TextBox;
using MailClient.Utils;
using MailClient.Common.UI.Controls.ControlDataGrid;
using System.Collections;
using MailClient.Collections;
using Math = System.Math;
using MessageBox = MailClient.Common.UI.MessageBox;

namespace MailClient.UI.Forms;

public class FormChatInviteMember : BorderlessBaseForm
{
	/// <summary>
	/// Logical pixel size of the account avatar. DrawCell scales it to the form's DPI and caps it
	/// at twice the cell height.
	/// </summary>
	private const int AvatarSize = 20;

	private IContainer components;

	private TableLayoutPanel tableLayoutPanel1;

	private RightAlignedLabel rightAlignedLabel1;

	private ControlButton controlButtonCancel;

	private ControlButton controlButtonOk;

	private ControlContactTextBox controlContactTextBox1;

	private ComboBoxWithDataGrid comboBoxWithDataGrid1;

	private RightAlignedLabel rightAlignedLabel2;

	/// <summary>
	/// Set only by the OK button or by Enter in OnKeyDown. Callers test it instead of the
	/// ShowDialog result.
	/// </summary>
	public bool SaveClicked { get; private set; }

	/// <summary>
	/// Null when no row is selected.
	/// </summary>
	public IIMAccount SelectedAccount => comboBoxWithDataGrid1.SelectedItem as IIMAccount;

	/// <summary>
	/// Lazily re-reads the text box on every enumeration, and only ContactTextBlock entries count,
	/// so loose typed text yields no contacts.
	/// </summary>
	public IEnumerable<ContactItem> SelectedContacts
	{
		get
		{
			foreach (ContactTextBlock textBlock in controlContactTextBox1.TextBlocks.OfType<ContactTextBlock>())
			{
				yield return textBlock.Contact;
			}
		}
	}

	public FormChatInviteMember()
	{
		InitializeComponent();
	}

	/// <summary>
	/// Because the method is async void, it returns to its caller at the first await. Failures from
	/// OpenMultichat are caught here and reported in a message box rather than thrown.
	/// </summary>
	public static async void ShowNewMessage(formMain owner, IIMAccount account)
	{
		using FormChatInviteMember form = new FormChatInviteMember();
		// Only accounts with the MultichannelAndChat capability are listed. The passed account is
		// preselected only if it survives this filter.
		form.InitAccountsComboBox(Program.AccountManager.LocalIMAccounts.Where((IIMAccount a) => a.Capabilities.HasFlag(IMAccountCapabilities.MultichannelAndChat)), account);
		form.rightAlignedLabel1.Text = Chat.NewMessageToText;
		form.Text = Chat.NewMessageToFormTitle;
		form.StartPosition = FormStartPosition.CenterParent;
		// OK starts disabled and is enabled whenever at least one resolved contact is present.
		form.controlButtonOk.Enabled = form.SelectedContacts.Any();
		form.controlContactTextBox1.TextChanged += delegate
		{
			form.controlButtonOk.Enabled = form.SelectedContacts.Any();
		};
		form.ShowDialog(owner);
		if (!form.SaveClicked)
		{
			return;
		}
		List<ContactItem> contacts = form.SelectedContacts.ToList();
		// With several contacts, the account comes from the first contact's folder. It must
		// support multichannel, all contacts must belong to it, and all must share one primary IM
		// type, either all Jabber or all CalDav, before a multichat is opened.
		if (contacts.Count > 1)
		{
			Folder folder = contacts.First().Folder;
			IIMAccount selectedAccount = (IIMAccount)folder.Account;
			if (!selectedAccount.SupportedSpecialFolderTypes.HasFlag(ChatSpecialFolderType.MultiChannel))
			{
				MessageBox.Show(Chat.MultichatNotSupported, Chat.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			else if (!contacts.All((ContactItem itm) => itm.AccountId == selectedAccount.Configuration.ConfigurationUID))
			{
				MessageBox.Show(Chat.SameAccountMessage, Chat.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			else if (!contacts.All((ContactItem itm) => itm.PrimaryIM.EnsureNotNull().ContactType == IMContactType.Jabber) && !contacts.All((ContactItem itm) => itm.PrimaryIM.EnsureNotNull().ContactType == IMContactType.CalDav))
			{
				MessageBox.Show(Chat.MultichatContactsMessage, Chat.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			else
			{
				try
				{
					owner.ShowChat(await selectedAccount.OpenMultichat(contacts.Select((ContactItem itm) => itm.PrimaryIM.EnsureNotNull()).ToArray()));
				}
				catch (Exception ex)
				{
					MessageBox.Show(string.Format(Chat.OpenMultichatError, ex.Message), Chat.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}
		else if (contacts.FirstOrDefault() != null)
		{
			try
			{
				IContact chatContact = contacts.First();
				// With one contact, a non-CalDav contact is shown directly. A CalDav contact is
				// first turned into a chat item.
				ContactIM contactIM = contacts.First().PrimaryIM.EnsureNotNull();
				if (contactIM.ContactType == IMContactType.CalDav)
				{
					IIMAccount contactAccount = (IIMAccount)contacts.First().Folder.Account;
					// When the specific UIN differs, an existing chat item is looked up by it in
					// the account's first IM contacts home set. Opening a new one-person multichat
					// is the fallback when none is found.
					if (contactIM.Uin != contactIM.SpecificUin)
					{
						chatContact = contacts.First().Folder.Account.GetHomeSet(FolderType.ImContacts).First().ContactItems.FindItemByUniqueId(contactIM.SpecificUin);
						chatContact = chatContact ?? await contactAccount.OpenMultichat(new ContactIM[] { contacts.First().PrimaryIM.EnsureNotNull() });
					}
					else
					{
						chatContact = await contactAccount.OpenMultichat(new ContactIM[] { contacts.First().PrimaryIM.EnsureNotNull() });
					}
				}
				owner.ShowChat(chatContact);
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(Chat.OpenMultichatError, ex.Message), Chat.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
	}

	/// <summary>
	/// SelectedIndexChanged is hooked before items are added, so the initial selection below
	/// already runs OnSelectedAccountChanged and installs a suggestion provider. With no accounts,
	/// nothing is selected and no provider is set.
	/// </summary>
	private void InitAccountsComboBox(IEnumerable<IIMAccount> accounts, IIMAccount selectedAccount)
	{
		comboBoxWithDataGrid1.UseDatagridForPaint = true;
		comboBoxWithDataGrid1.DataGrid.CellNeedText += dataGrid_CellNeedText;
		comboBoxWithDataGrid1.DataGrid.DrawCell += dataGrid_DrawCell;
		comboBoxWithDataGrid1.SelectedIndexChanged += OnSelectedAccountChanged;
		comboBoxWithDataGrid1.Padding = new Padding(0, 4, 3, 4);
		comboBoxWithDataGrid1.DataGrid.Columns.Clear();
		// Avatar column is 24 logical pixels scaled to DPI and fixed, so it does not stretch.
		int avatarColumnWidth = ScaleUtils.Scale(this, 24);
		comboBoxWithDataGrid1.DataGrid.Columns.Add(new DataGridColumn("Avatar", string.Empty, avatarColumnWidth)
		{
			DisplayMode = DataGridColumn.DisplayModeType.Image,
			UseFixedWidth = true,
			AllowSelection = false
		});
		comboBoxWithDataGrid1.DataGrid.Columns.Add(new DataGridColumn("AccountName", string.Empty, 100)
		{
			EditMode = EditModeType.NoEdit
		});
		comboBoxWithDataGrid1.Items.AddRange(accounts);
		// Contains enumerates the accounts sequence again, which re-runs a filtering query.
		if (selectedAccount != null && accounts.Contains(selectedAccount))
		{
			comboBoxWithDataGrid1.SelectedItem = selectedAccount;
		}
		else if (comboBoxWithDataGrid1.DataGrid.DataSource?.Count > 0)
		{
			comboBoxWithDataGrid1.SelectedIndex = 0;
		}
	}

	/// <summary>
	/// In selectAccount mode the contact box is hidden first and OK follows only whether an account
	/// is selected. Both are reconsidered below for the new account.
	/// </summary>
	private void OnSelectedAccountChanged(object sender, EventArgs e)
	{
		if (selectAccount)
		{
			controlContactTextBox1.Visible = false;
			rightAlignedLabel1.Visible = false;
			controlButtonOk.Enabled = SelectedAccount != null;
		}
		// Clearing drops contacts that were picked for the previous account.
		controlContactTextBox1.Text = string.Empty;
		if (!(comboBoxWithDataGrid1.SelectedItem is IIMAccount account))
		{
			return;
		}
		// An account with channel discovery shows the box again with channel suggestions, and OK
		// stays disabled until ShowAccountSelection's handler sees exactly one channel.
		if (selectAccount && account.SupportedSpecialFolderTypes.HasFlag(ChatSpecialFolderType.ChannelsDiscovery))
		{
			controlContactTextBox1.Visible = true;
			rightAlignedLabel1.Visible = true;
			controlContactTextBox1.SuggestionProvider = new ChatContactSuggestionProvider(account.GetHomeSet(FolderType.ImContacts).First(), null, IMContactType.ChatChannel, OnlineStatusLocalizer.Instance);
			controlButtonOk.Enabled = false;
			return;
		}
		// Accounts supporting Chats suggest CalDav contacts and regular contacts. Others suggest
		// Jabber contacts only.
		IMContactType? suggestedContactType = IMContactType.CalDav;
		if (!account.SupportedSpecialFolderTypes.HasFlag(ChatSpecialFolderType.Chats))
		{
			suggestedContactType = IMContactType.Jabber;
		}
		controlContactTextBox1.SuggestionProvider = new ChatContactSuggestionProvider(account.GetHomeSet(FolderType.ImContacts).First(), null, suggestedContactType, OnlineStatusLocalizer.Instance)
		{
			ShowContacts = account.SupportedSpecialFolderTypes.HasFlag(ChatSpecialFolderType.Chats)
		};
	}

	private void dataGrid_CellNeedText(object sender, DataGridCellNeedValueEventArgs e)
	{
		_ = e.BoundObject as IIMAccount;
	}

	private static string GetAccountDisplayName(IIMAccount account)
	{
		if (account.Configuration is IBindableAccountConfiguration bindableConfiguration)
		{
			string textInBrackets = bindableConfiguration.ProtocolName switch
			{
				"IceWarpChat" => "TeamChat", 
				"XMPP" => "chat", 
				_ => null, 
			};
			if (!textInBrackets.IsNullOrEmpty())
			{
				return bindableConfiguration.GetLocalizedAccountName() + " (" + textInBrackets + ")";
			}
		}
		return account.Configuration.GetLocalizedAccountName();
	}

	private void dataGrid_DrawCell(object sender, DrawDataGridCellEventArgs e)
	{
		// Example: at scale factor 1 and a cell height of 8, the icon size is min(16, 20) = 16.
		// The icon is centred horizontally in the cell and vertically in the row. The background
		// is filled first, and Handled suppresses the grid's default painting.
		if (e.Column.Name == "Avatar")
		{
			IIMAccount account = (IIMAccount)((object)e.BoundObject).EnsureNotNull();
			SizeF scaleFactor = ScaleUtils.GetScaleFactor(this);
			int iconSize = Math.Min(e.Bounds.Height * 2, ScaleUtils.Scale(scaleFactor, AvatarSize));
			Image accountImage = AccountAvatarCache.GetAccountImage(account, new Size(iconSize, iconSize));
			Rectangle dest = new Rectangle(e.ClientBounds.X + (e.ClientBounds.Width - iconSize) / 2, e.RowBounds.Y + (e.RowBounds.Height - iconSize) / 2, iconSize, iconSize);
			e.Graphics.FillRectangle(e.BackBrush, e.ClientBounds);
			e.Graphics.DrawImage(accountImage, dest);
			e.Handled = true;
		}
		else if (e.Column.Name == "AccountName")
		{
			// The name text is the account's ToString result.
			string accountName = ((object)e.BoundObject)?.ToString();
			e.Graphics.FillRectangle(e.BackBrush, e.ClientBounds);
			TextRendererEx.DrawText(e.Graphics, accountName, e.Font, e.Bounds, e.TextColor, TextFormatFlags.VerticalCenter);
			e.Handled = true;
		}
	}

	protected override void OnLoad(EventArgs e)
	{
		base.OnLoad(e);
		// Only the height is fitted, to the table plus vertical padding, and the designer width is
		// kept.
		base.ClientSize = new Size(base.ClientSize.Width, tableLayoutPanel1.Height + base.Padding.Vertical);
	}

	/// <summary>
	/// The combo box is disabled, so the passed account stays fixed, and that account must not be
	/// null. The provider set after InitAccountsComboBox replaces the one installed by the
	/// selection change. The returned form is not disposed here.
	/// </summary>
	public static FormChatInviteMember ShowInviteMember(IWin32Window owner, IIMAccount account)
	{
		FormChatInviteMember formChatInviteMember = new FormChatInviteMember();
		formChatInviteMember.InitAccountsComboBox(Program.AccountManager.LocalIMAccounts, account);
		formChatInviteMember.comboBoxWithDataGrid1.Enabled = false;
		formChatInviteMember.controlContactTextBox1.SuggestionProvider = new ChatContactSuggestionProvider(account.GetHomeSet(FolderType.ImContacts).First(), null, IMContactType.CalDav, OnlineStatusLocalizer.Instance);
		formChatInviteMember.StartPosition = FormStartPosition.CenterParent;
		formChatInviteMember.ShowDialog(owner);
		return formChatInviteMember;
	}

	/// <summary>
	/// Set only by ShowAccountSelection, before the combo box is initialised.
	/// </summary>
	private bool selectAccount;

	public static FormChatInviteMember ShowAccountSelection(IWin32Window owner, IIMAccount account)
	{
		FormChatInviteMember form = new FormChatInviteMember();
		form.Text = Chat.NewChannelSelectAccountFormTitle;
		form.rightAlignedLabel1.Text = Chat.NewChannelTeamTitle;
		// Must be set before InitAccountsComboBox, because the initial selection change already
		// reads it.
		form.selectAccount = true;
		form.controlContactTextBox1.TextChanged += delegate
		{
			form.controlButtonOk.Enabled = form.SelectedContacts.Count() == 1;
		};
		// Only accounts that allow renaming a channel, checked against an empty channel, are
		// offered.
		form.InitAccountsComboBox(Program.AccountManager.LocalIMAccounts.Where((IIMAccount a) => a.GetSupportedChannelActions(ChannelInfo.Empty, null).HasFlag(ChatChannelActionType.Rename)), account);
		form.StartPosition = FormStartPosition.CenterParent;
		form.AutoSize = true;
		form.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		form.ShowDialog(owner);
		return form;
	}

	protected override void OnKeyDown(KeyEventArgs e)
	{
		base.OnKeyDown(e);
		// KeyPreview lets the form see Enter before child controls do. Enter confirms only when OK
		// is enabled and there is a contact or, in selectAccount mode, an account to return.
		if (e.KeyCode == Keys.Return && e.Modifiers == Keys.None && controlButtonOk.Enabled && (SelectedContacts.Any() || (selectAccount && SelectedAccount != null)))
		{
			SaveClicked = true;
			Close();
			e.Handled = true;
		}
		else if (e.KeyCode == Keys.Escape && e.Modifiers == Keys.None)
		{
			Close();
			e.Handled = true;
		}
	}

	private void controlButtonCancel_Click(object sender, EventArgs e)
	{
		Close();
	}

	private void controlButtonOk_Click(object sender, EventArgs e)
	{
		SaveClicked = true;
		Close();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Labels sit in column 0, the combo box and contact box span columns 1 and 2, and the buttons
	/// sit in row 2.
	/// </summary>
	private void InitializeComponent()
	{
		components = new Container();
		ComponentResourceManager resources = new ComponentResourceManager(typeof(FormChatInviteMember));
		tableLayoutPanel1 = new TableLayoutPanel();
		rightAlignedLabel2 = new RightAlignedLabel();
		rightAlignedLabel1 = new RightAlignedLabel();
		comboBoxWithDataGrid1 = new ComboBoxWithDataGrid();
		controlContactTextBox1 = new ControlContactTextBox();
		controlButtonOk = new ControlButton();
		controlButtonCancel = new ControlButton();
		tableLayoutPanel1.SuspendLayout();
		((ISupportInitialize)this).BeginInit();
		SuspendLayout();
		resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
		tableLayoutPanel1.Controls.Add(rightAlignedLabel2, 0, 0);
		tableLayoutPanel1.Controls.Add(rightAlignedLabel1, 0, 1);
		tableLayoutPanel1.Controls.Add(comboBoxWithDataGrid1, 1, 0);
		tableLayoutPanel1.Controls.Add(controlContactTextBox1, 1, 1);
		tableLayoutPanel1.Controls.Add(controlButtonOk, 1, 2);
		tableLayoutPanel1.Controls.Add(controlButtonCancel, 2, 2);
		tableLayoutPanel1.Name = "tableLayoutPanel1";
		resources.ApplyResources(rightAlignedLabel2, "rightAlignedLabel2");
		rightAlignedLabel2.Name = "rightAlignedLabel2";
		resources.ApplyResources(rightAlignedLabel1, "rightAlignedLabel1");
		rightAlignedLabel1.Name = "rightAlignedLabel1";
		tableLayoutPanel1.SetColumnSpan(comboBoxWithDataGrid1, 2);
		resources.ApplyResources(comboBoxWithDataGrid1, "comboBoxWithDataGrid1");
		comboBoxWithDataGrid1.Name = "comboBoxWithDataGrid1";
		comboBoxWithDataGrid1.TextEllipsis = false;
		tableLayoutPanel1.SetColumnSpan(controlContactTextBox1, 2);
		resources.ApplyResources(controlContactTextBox1, "controlContactTextBox1");
		controlContactTextBox1.Name = "controlContactTextBox1";
		controlContactTextBox1.ShowChatContacts = true;
		controlContactTextBox1.ShowExpandableDistributionLists = false;
		controlContactTextBox1.SuggestionsContactsAccounts = null;
		controlContactTextBox1.UseShortNames = true;
		resources.ApplyResources(controlButtonOk, "controlButtonOk");
		controlButtonOk.DialogResult = DialogResult.Cancel;
		controlButtonOk.IsHighlighted = true;
		controlButtonOk.Name = "controlButtonOk";
		controlButtonOk.Click += controlButtonOk_Click;
		resources.ApplyResources(controlButtonCancel, "controlButtonCancel");
		controlButtonCancel.Name = "controlButtonCancel";
		controlButtonCancel.Click += controlButtonCancel_Click;
		resources.ApplyResources(this, "$this");
		AutoScaleMode = AutoScaleMode.Dpi;
		Controls.Add(tableLayoutPanel1);
		DoubleBuffered = true;
		FormBorderStyle = FormBorderStyle.FixedDialog;
		KeyPreview = true;
		MaximizeBox = false;
		MinimizeBox = false;
		Name = "FormChatInviteMember";
		ShowInTaskbar = false;
		tableLayoutPanel1.ResumeLayout(false);
		tableLayoutPanel1.PerformLayout();
		((ISupportInitialize)this).EndInit();
		ResumeLayout(false);
		PerformLayout();
	}
}
