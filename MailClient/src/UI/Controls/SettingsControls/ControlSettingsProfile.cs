/*
 * Shows the startup profiles held by ProfileManager.Instance in a one-column grid and lets the
 * user create, rename, delete or launch them. It also holds a checkbox stored as the
 * "ShowProfileManager" registry value. Each change to the profile list goes through ProfileManager
 * and is followed by ReloadProfiles, which rebinds the grid, selects the first row and recomputes
 * which buttons are enabled. Launching, and ticking the checkbox, stop early when the licensing
 * manager reports the ProfileManager feature as restricted. The Delete button and the Delete key
 * share one deletion path.
 */
using MailClient.Common.UI;
using MailClient.Common.UI.Controls;
using MailClient.Common.UI.Controls.ControlDataGrid;
using MailClient.Common.UI.TaskDialog;
using MailClient.Resources;
using MailClient.Collections;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MailClient.Accounts;
using MailClient.Common.UI.Controls.ControlButtons;
using MailClient.UI.Forms;
using MailClient.Utils;
using static MailClient.Accounts.ProfileManager;
using static MailClient.Licensing.Restrictions.FeatureRestriction;
using DataGridColumn = MailClient.Common.UI.Controls.ControlDataGrid.DataGridColumn;
using MessageBox = MailClient.Common.UI.MessageBox;
using TaskDialog = MailClient.Common.UI.TaskDialog.TaskDialog;
using TaskDialogButton = MailClient.Common.UI.TaskDialog.TaskDialogButton;

namespace MailClient.UI.Controls.SettingsControls;

public class ControlSettingsProfile : ControlSettingsBase
{
	#region SearchProvider

	/// <summary>
	/// Returns an empty keyword sequence, so this page contributes no search keywords.
	/// </summary>
	public class SearchProvider : ISettingsControlSearchProvider
	{
		public IEnumerable<string> GetKeywords()
		{
			yield break;
		}
	}

	#endregion

	#region Fields

	/// <summary>
	/// Ids for the delete dialog's own buttons, set apart from the (int)DialogResult.Cancel id (2)
	/// used by its third button.
	/// </summary>
	private const int ButtonIdKeepData = 100;
	private const int ButtonIdDeleteData = 101;
	private const int DefaultButtonId = 102;

	private IContainer components;
	private SeparatorBox group_Language_Languages;
	private ControlDataGrid dataGrid_Profiles;
	private TableLayoutPanelEx tableLayoutPanel1;
	private ControlCheckBox check_General_ShowProfileManager;
	private ControlButton button_Create;
	private ControlButton button_Rename;
	private ControlButton button_Delete;
	private ControlButton button_Launch;

	#endregion

	#region Constructor

	public ControlSettingsProfile()
	{
		InitializeComponent();

		// The column is added only at run time, inside BeginUpdate/EndUpdate.
		if (!UIUtils.DesignMode)
		{
			dataGrid_Profiles.BeginUpdate();

			// The grid binds only Name; the profile path appears through the custom tooltip
			// handler.
			var columnName = new DataGridColumn(Resources.UI.Forms.Name, 100) {Binding = nameof(StartupProfile.Name)};
			dataGrid_Profiles.Columns.Add(columnName);

			dataGrid_Profiles.EndUpdate();
		}
	}

	#endregion

	#region Methods

	private void ReloadProfiles()
	{
		dataGrid_Profiles.SetDataSource(new BindableList<StartupProfile>(ProfileManager.Instance.Profiles), null);
		dataGrid_Profiles.SelectFirst();

		// Delete and Launch are enabled only with exactly one selected row, so an empty profile
		// list leaves both disabled; Rename is not touched here.
		button_Delete.Enabled = button_Launch.Enabled = dataGrid_Profiles.SelectedRows.Count == 1;
	}

	#endregion

	#region Implements

	public override void LoadSettings()
	{
		// Only a stored 1 ticks the box; a missing value falls back to 0 and leaves it unticked.
		check_General_ShowProfileManager.Checked = RegistrySettings.GetValue("ShowProfileManager", 0) == 1;

		ReloadProfiles();
	}

	public override void SaveSettingsInternal()
	{
		// Unticked passes null rather than 0.
		RegistrySettings.SetValue("ShowProfileManager", check_General_ShowProfileManager.Checked ? 1 : (int?) null);
	}

	public override void Reload()
	{
		ReloadProfiles();
	}

	protected override Dictionary<string, Control[]> GetAllowedControls()
	{
		return new Dictionary<string, Control[]>();
	}

	#endregion

	#region Listeners

	private void button_Create_Click(object sender, EventArgs e)
	{
		using var wizardAdd = new wizardAddProfile();

		wizardAdd.ShowDialog(this);

		// The list is reloaded whether or not the wizard added anything; a new profile then
		// replaces the first-row selection made by ReloadProfiles.
		ReloadProfiles();

		if (wizardAdd.AddedProfile != null)
		{
			dataGrid_Profiles.SelectedItems = new[] {wizardAdd.AddedProfile};
		}
	}

	private void button_Delete_Click(object sender, EventArgs e)
	{
		DeleteFocusedProfile();
	}

	private void DeleteFocusedProfile()
	{
		// Delete and Launch are only enabled with exactly one selected row, but the Delete key
		// reaches here without that check, so an empty selection returns early.
		var selectedProfile = dataGrid_Profiles.SelectedItems.OfType<StartupProfile>().FirstOrDefault();

		if (selectedProfile == null)
		{
			return;
		}

		// The profile whose path equals the running data store's location is never deleted, only
		// warned about.
		if (selectedProfile.Path == Program.DataStore.Location)
		{
			MessageBox.Show(this, Resources.UI.Forms.ProfilesCannotDeleteCurrentProfile, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}
		else
		{
			var result = new TaskDialog
			{
				Content = string.Format(Resources.UI.Forms.ProfilesDeleteQuestion, selectedProfile.Path),
				MainIcon = MessageBoxIcon.Question,
				WindowTitle = Resources.UI.Forms.DeleteProfile,
				DefaultButton = DefaultButtonId,
				Buttons =
				[
					new TaskDialogButton(ButtonIdKeepData, Resources.UI.Forms.ProfilesDeleteQuestionDoNotDeleteData),
					new TaskDialogButton(ButtonIdDeleteData, Resources.UI.Forms.ProfilesDeleteQuestionDeleteData),
					new TaskDialogButton((int) DialogResult.Cancel, Common.UI.Resources.TaskDialog.Cancel)
				]
			}.Show(this);

			// Cancel changes nothing; "keep data" skips the folder deletion and only removes the
			// list entry.
			if (result == (int) DialogResult.Cancel)
			{
				return;
			}

			if (result == ButtonIdDeleteData)
			{
				// delete profile data
				try
				{
					// Deletes the folder recursively; any failure is swallowed, so the entry is
					// still removed even if files remain.
					Directory.Delete(selectedProfile.Path, true);
				}
				catch
				{
				}
			}

			// delete from profiles list
			var firstSelectedProfile = dataGrid_Profiles.SelectedItems.OfType<StartupProfile>().First();
			ProfileManager.Instance.Remove(firstSelectedProfile);

			// refresh the list
			ReloadProfiles();
		}
	}

	private void button_Launch_Click(object sender, EventArgs e)
	{
		if (Program.LicensingManager.IsFeatureRestricted(this, RestrictedFeature.ProfileManager, true))
		{
			return;
		}

		var firstSelectedProfile = dataGrid_Profiles.SelectedItems.OfType<StartupProfile>().First();

		ProfileManager.LaunchProfile(firstSelectedProfile);
	}

	private void button_Rename_Click(object sender, EventArgs e)
	{
		// The loop re-prompts only after a duplicate name; every other outcome reaches the break.
		// Names compare case-insensitively, so with "Work" present, entering "WORK" warns and
		// reopens the box, even when renaming "Work" itself.
		while (true)
		{
			// show input box
			using var formInput = new FormInputBox(Resources.UI.Forms.RenameProfileWindowTitle, Resources.UI.Forms.RenameProfileDescription);

			if (formInput.ShowDialog(this) == DialogResult.OK)
			{
				if (ProfileManager.Instance.Profiles.Any(p => p.Name.Equals(formInput.Result, StringComparison.OrdinalIgnoreCase)))
				{
					MessageBox.Show(this, Resources.UI.Forms.ProfileNameExists, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					continue;
				}

				var oldProfile = dataGrid_Profiles.SelectedItems.OfType<StartupProfile>().FirstOrDefault();

				if (oldProfile == null)
				{
					// No selected profile means the rename ends with nothing changed.
					break;
				}

				// create new profile
				ProfileManager.Instance.Add(formInput.Result, oldProfile.Path);

				// delete old profile
				ProfileManager.Instance.Remove(oldProfile);

				// refresh the list
				ReloadProfiles();
			}
			break;
		}
	}

	private void dataGridProfiles_CellDoubleClicked(object sender, DataGridCellClickedEventArgs e)
	{
		// Double-click reuses the launch path, including its licensing check.
		button_Launch_Click(this, new EventArgs());
	}

	private void dataGridProfiles_CellNeedToolTip(object sender, DataGridNeedToolTipEventArgs e)
	{
		if (e.BoundObject is StartupProfile profile)
		{
			e.Action = CustomToolTipAction.Show;
			e.Text = profile.Path;
		}
	}

	#endregion

	#region Overrides

	protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
	{
		// The Delete key is taken for the whole control and reported handled, so the base never
		// processes it.
		if (keyData.Compat() == Keys.Delete)
		{
			// delete selected
			DeleteFocusedProfile();
			return true;
		}

		return base.ProcessCmdKey(ref msg, keyData);
	}

	private void check_General_ShowProfileManager_CheckedChanged(object sender, EventArgs e)
	{
		// Unticking is never blocked; a restricted feature reverts a tick, and the re-raised event
		// then sees Checked false and stops.
		if (check_General_ShowProfileManager.Checked && Program.LicensingManager.IsFeatureRestricted(this, RestrictedFeature.ProfileManager, true))
		{
			check_General_ShowProfileManager.Checked = false;
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}

		base.Dispose(disposing);
	}

	#endregion

	#region Designer

	/// <summary>
	/// Lays out the checkbox in row 0 and the grid in row 1, both spanning five columns, and the
	/// four buttons in row 2, columns 1 to 4.
	/// </summary>
	private void InitializeComponent()
	{
		var resources = new ComponentResourceManager(typeof(ControlSettingsProfile));
		group_Language_Languages = new SeparatorBox();
		tableLayoutPanel1 = new TableLayoutPanelEx();
		check_General_ShowProfileManager = new ControlCheckBox();
		dataGrid_Profiles = new ControlDataGrid();
		button_Create = new ControlButton();
		button_Rename = new ControlButton();
		button_Delete = new ControlButton();
		button_Launch = new ControlButton();
		group_Language_Languages.SuspendLayout();
		tableLayoutPanel1.SuspendLayout();
		SuspendLayout();

		// group_Language_Languages
		group_Language_Languages.BoxStyle = SeparatorBox.Style.Header;
		group_Language_Languages.Controls.Add(tableLayoutPanel1);
		resources.ApplyResources(group_Language_Languages, "group_Language_Languages");
		group_Language_Languages.Name = "group_Language_Languages";

		// tableLayoutPanel1
		resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
		tableLayoutPanel1.Controls.Add(check_General_ShowProfileManager, 0, 0);
		tableLayoutPanel1.Controls.Add(dataGrid_Profiles, 0, 1);
		tableLayoutPanel1.Controls.Add(button_Launch, 1, 2);
		tableLayoutPanel1.Controls.Add(button_Create, 2, 2);
		tableLayoutPanel1.Controls.Add(button_Rename, 3, 2);
		tableLayoutPanel1.Controls.Add(button_Delete, 4, 2);
		tableLayoutPanel1.Name = "tableLayoutPanel1";

		// check_General_ShowProfileManager
		tableLayoutPanel1.SetColumnSpan(check_General_ShowProfileManager, 5);
		resources.ApplyResources(check_General_ShowProfileManager, "check_General_ShowProfileManager");
		check_General_ShowProfileManager.Name = "check_General_ShowProfileManager";
		check_General_ShowProfileManager.CheckedChanged += check_General_ShowProfileManager_CheckedChanged;

		// dataGrid_Profiles
		dataGrid_Profiles.AllowGroupHeaderSelection = false;
		dataGrid_Profiles.AutomaticallyResizeColumnsToFit = true;
		dataGrid_Profiles.BorderStyle = BorderStyle.FixedSingle;
		tableLayoutPanel1.SetColumnSpan(dataGrid_Profiles, 5);
		dataGrid_Profiles.ContentTooltipMode = ControlDataGrid.ToolTipMode.Custom;
		resources.ApplyResources(dataGrid_Profiles, "dataGrid_Profiles");
		dataGrid_Profiles.FullRowSelect = true;
		dataGrid_Profiles.GridStyle = ControlDataGrid.GridStyleFormat.Rows;
		dataGrid_Profiles.GroupHeaderSpacing = new Padding(4, 8, 4, 2);
		dataGrid_Profiles.Name = "dataGrid_Profiles";
		dataGrid_Profiles.ScrollBars = ScrollBars.Vertical;
		dataGrid_Profiles.ShowColumnHeader = false;
		dataGrid_Profiles.CellDoubleClicked += dataGridProfiles_CellDoubleClicked;
		dataGrid_Profiles.CellNeedToolTip += dataGridProfiles_CellNeedToolTip;

		// button_Create
		resources.ApplyResources(button_Create, "button_Create");
		button_Create.Name = "button_Create";
		button_Create.Click += button_Create_Click;

		// button_Rename
		resources.ApplyResources(button_Rename, "button_Rename");
		button_Rename.Name = "button_Rename";
		button_Rename.Click += button_Rename_Click;

		// button_Delete
		resources.ApplyResources(button_Delete, "button_Delete");
		button_Delete.Name = "button_Delete";
		button_Delete.Click += button_Delete_Click;

		// button_Launch
		resources.ApplyResources(button_Launch, "button_Launch");
		button_Launch.IsHighlighted = true;
		button_Launch.Name = "button_Launch";
		button_Launch.Click += button_Launch_Click;

		// ControlSettingsProfile
		Controls.Add(group_Language_Languages);
		Name = "ControlSettingsProfile";
		resources.ApplyResources(this, "$this");
		group_Language_Languages.ResumeLayout(false);
		tableLayoutPanel1.ResumeLayout(false);
		tableLayoutPanel1.PerformLayout();
		ResumeLayout(false);
	}

	#endregion
}
