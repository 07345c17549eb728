/*
 * Shows the configured online meeting providers in a settings grid and lets the user add or remove
 * them. ReloadOnlineMeetingProviders is the central step. It rebuilds the list of
 * UIOnlineMeetingProvider row wrappers from the online meeting manager's configurations and from
 * accounts with online meetings enabled. It then binds that list to the grid and rebuilds the Add
 * button's drop-down. Adding, removing, the manager's CollectionChanged event and credential or
 * default-provider changes on newly added configurations all end in that rebuild. OnLoad creates
 * the grid columns and subscribes to the manager's collection, and OnHandleDestroyed detaches the
 * subscriptions and removes queued Teams configurations.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MailClient.Accounts;
using MailClient.Accounts.AutoDiscover;
using MailClient.Accounts.OnlineMeeting;
using MailClient.Collections;
using MailClient.Common;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls;
using MailClient.Common.UI.Controls.ControlDataGrid;
using MailClient.Mail;
using MailClient.Protocols.CalDav;
using MailClient.Protocols.Common;
using MailClient.Protocols.Gdata;
using MailClient.Protocols.OnlineMeeting;
using MailClient.Protocols.OnlineMeeting.GoToMeeting;
using MailClient.Protocols.OnlineMeeting.Meetn;
using MailClient.Protocols.OnlineMeeting.MicrosoftTeams;
using MailClient.Protocols.OnlineMeeting.MicrosoftTeams.Objects;
using MailClient.Protocols.OnlineMeeting.NextcloudTalk;
using MailClient.Protocols.OnlineMeeting.Resources;
using MailClient.Protocols.OnlineMeeting.SmarterMail;
using MailClient.Protocols.OnlineMeeting.Vivomeetings;
using MailClient.Protocols.OnlineMeeting.Webex;
using MailClient.Protocols.OnlineMeeting.Zoom;
using MailClient.Protocols.TurkCell;
using MailClient.Resources.UI;
using MailClient.UI.Forms;
using static MailClient.Resources.UI.Forms;
using ImageList = MailClient.Common.UI.ImageList.ImageList;
using MessageBox = MailClient.Common.UI.MessageBox;
// ReSharper disable RedundantStringFormatCall
// ReSharper disable Html.PathError
// ReSharper disable InconsistentNaming

namespace MailClient.UI.Controls.SettingsControls
{
	public class ControlSettingsOnlineMeetings : ControlSettingsBase
	{
		#region  T y p e s

		/// <summary>
		/// Row object bound to the provider grid: it wraps one account configuration and supplies
		/// the Name, Username and Icon cells. Disposing it releases any icon image it holds.
		/// </summary>
		private class UIOnlineMeetingProvider : IDisposable
		{
			#region  P r o p e r t i e s

			public IAccountConfiguration Configuration { get; private set; }

			/// <summary>
			/// Resolved on every read. It first uses the provider the online meeting manager holds
			/// for this configuration's UID, then falls back to an account with the same id if it
			/// implements IOnlineMeetingProvider. It returns an empty string if neither exists, so
			/// the grid gets no null.
			/// </summary>
			public string Name
			{
				get
				{
					IOnlineMeetingProvider provider = Program.OnlineMeetingManager.GetOnlineMeetingProviderForConfigurationUid(this.Configuration.ConfigurationUID);

					if (provider == null)
					{
						provider = Program.AccountManager.GetAccountById(this.Configuration.ConfigurationUID) as IOnlineMeetingProvider;
					}

					return provider?.OnlineMeetingProviderName ?? string.Empty;
				}
			}

			/// <summary>
			/// A username passed to the constructor (Meetn room name, Google mail address or
			/// binding account user) takes precedence over the configuration's own credential
			/// username.
			/// </summary>
			public string Username
			{
				get { return this.username ?? Configuration.Credentials.Username; }
			}

			/// <summary>
			/// The image list is chosen by configuration type, with two overrides below. The getter
			/// returns null when no list matches, which leaves the cell blank.
			/// </summary>
			public Image Icon
			{
				get
				{
					if (this.icon != null)
						return this.icon;

					ImageList resourceImageList = Configuration switch
					{
						GdataCalendarAccountConfiguration _ => MultiResImageResources.GoogleMeet,
						GoToMeetingAccountConfiguration => MultiResImageResources.GoToMeeting,
						MeetnAccountConfiguration => MultiResImageResources.Meetn,
						NextCloudTalkAccountConfiguration => MultiResImageResources.NextcloudTalk,
						WebexAccountConfiguration => MultiResImageResources.Webex,
						ZoomAccountConfiguration => MultiResImageResources.ZoomOnlineMeetingProviderIcon,
						VivomeetingsAccountConfiguration => MultiResImageResources.Vivomeetings,
						SmarterMailAccountConfiguration => MultiResImageResources.SmarterMail,
						TurkCellAccountConfiguration => MultiResImageResources.Suitconference,
						_ => null,
					};

					// A CalDAV configuration gets an icon only when its account uses the IceWarp
					// online meeting provider; otherwise the switch above has already left the
					// list null.
					if (Configuration is CalDavAccountConfiguration && (Program.AccountManager.GetAccountById(Configuration.ConfigurationUID) as CalDavAccount).OnlineMeetingProvider == CalDavAccount.OnlineMeetingProviderType.IceWarpOnlineMeeting)
						resourceImageList = MultiResImageResources.IceWarpOnlineMeeting;

					// For a Teams configuration the icon follows DefaultProvider: Skype and Teams
					// get their own images, while Unknown and Zoom give no icon.
					if (Configuration is MicrosoftTeamsAccountConfiguration teamsConfig)
					{
						resourceImageList = teamsConfig.DefaultProvider switch
						{
							OnlineMeetingProvider.Unknown => null,
							OnlineMeetingProvider.Zoom => null,
							OnlineMeetingProvider.Skype => MultiResImageResources.Skype,
							OnlineMeetingProvider.Teams => MultiResImageResources.MSTeamsIcon,
							_ => null,
						};
					}

					if (resourceImageList == null)
                        return null;

                    // The 24x24 logical size is scaled for the parent control's current scale
                    // before the closest-sized image is picked from the list.
                    var imageSize = new Size(24, 24);

                    return resourceImageList.GetSuitableImageForSize(ScaleUtils.Scale(this.parentControl, imageSize), false);
				}
			}

			#endregion

			#region  M e t h o d s

			/// <summary>
			/// parentControl is used only to scale the icon size. username is optional, and null
			/// means the Username column shows the configuration's credential username.
			/// </summary>
			public UIOnlineMeetingProvider(IAccountConfiguration configuration, Control parentControl, string username = null)
			{
				this.Configuration = configuration;
				this.parentControl = parentControl;
				this.username = username;
			}

			/// <summary>
			/// Clears cached icon image.
			/// </summary>
			public void ClearIcon()
			{
				if (this.icon != null)
				{
					this.icon.Dispose();
					this.icon = null;
				}
			}

			#region  IDisposable

			public void Dispose()
			{
				ClearIcon();
			}

			#endregion

			#endregion

			#region  F i e l d s

			private readonly string username;

			private readonly Control parentControl;

			/// <summary>
			/// Image released by ClearIcon; the Icon getter returns it directly while it is set.
			/// </summary>
			private Image icon;

			#endregion
		}

		#endregion

		#region  M e t h o d s

		public ControlSettingsOnlineMeetings()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Loading rebuilds the grid and the Add drop-down from the current manager and account
		/// state.
		/// </summary>
		public override void LoadSettings()
		{
			ReloadOnlineMeetingProviders();
		}

		public override void SaveSettingsInternal()
		{

		}

		public override void Reload()
		{

		}

		/// <summary>
		/// Both steps use Program's online meeting manager, so they run only outside design mode.
		/// The subscription made here is removed in OnHandleDestroyed.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			if (UIUtils.DesignMode == false)
			{
				SetOnlineMeetingProvidersColumns();

				Program.OnlineMeetingManager.OnlineMeetingProvidersConfigurations.CollectionChanged += OnlineMeetingProvidersConfigurations_CollectionChanged;
			}
		}

		/// <summary>
		/// After scaling, each row wrapper's held icon is cleared, because the Icon getter sizes
		/// its image from the control's current scale.
		/// </summary>
		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			base.ScaleControl(factor, specified);

			foreach (UIOnlineMeetingProvider onlineMeetingProvider in this.onlineMeetingProviders)
			{
				onlineMeetingProvider.ClearIcon();
			}
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);

			Reload();
		}
		#endregion

		#region Online Meeting Providers

		/// <summary>
		/// Configurations added through the Add drop-down while this control lives. Their
		/// PropertyChanged handlers are detached in OnHandleDestroyed.
		/// </summary>
		private readonly HashSet<IOnlineMeetingAccountConfiguration> newConfigurations = new HashSet<IOnlineMeetingAccountConfiguration>();

		/// <summary>
		/// Data source of the grid; ReloadOnlineMeetingProviders disposes and replaces its contents
		/// on every rebuild.
		/// </summary>
		private readonly BindableList<UIOnlineMeetingProvider> onlineMeetingProviders = new BindableList<UIOnlineMeetingProvider>();

		/// <summary>
		/// Teams configurations rejected for an Unknown default provider; OnHandleDestroyed removes
		/// them from the manager's collection once more.
		/// </summary>
		private readonly HashSet<MicrosoftTeamsAccountConfiguration> removeOnClose = new HashSet<MicrosoftTeamsAccountConfiguration>();

		private void OnlineMeetingProvidersConfigurations_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<IOnlineMeetingAccountConfiguration> e)
		{
			ReloadOnlineMeetingProviders();
		}

		/// <summary>
		/// Populates instance list from online meeting list.
		/// </summary>
		private void ReloadOnlineMeetingProviders()
		{
			// Old wrappers are disposed before the list is cleared so their icon images are
			// released.
			foreach (UIOnlineMeetingProvider onlineMeetingProvider in this.onlineMeetingProviders)
			{
				onlineMeetingProvider.Dispose();
			}

			this.onlineMeetingProviders.Clear();

			// First pass: configurations owned by the online meeting manager. A Meetn entry shows
			// its room name in the Username column.
			foreach (IOnlineMeetingAccountConfiguration configuration in Program.OnlineMeetingManager.OnlineMeetingProvidersConfigurations)
			{
				if (configuration is MeetnAccountConfiguration meetnAccountConfiguration)
				{
					this.onlineMeetingProviders.Add(new UIOnlineMeetingProvider(configuration, this, meetnAccountConfiguration.RoomName));
				}
				else
				{
					this.onlineMeetingProviders.Add(new UIOnlineMeetingProvider(configuration, this));
				}
			}

			// Second pass: accounts that act as providers themselves and currently have online
			// meetings switched on. ToList takes the set before any rows are added.
			IEnumerable<IOnlineMeetingProvider> onlineMeetingProviderAccounts = Program.AccountManager.AllAccounts.OfType<IOnlineMeetingProvider>().Where(o => o.SupportsOnlineMeeting && o.OnlineMeetingEnabled).ToList();

			foreach (IAccount account in onlineMeetingProviderAccounts)
			{
				switch (account)
				{
					case GdataCalendarAccount googleAccount:
						// A Google account bound to a BindingAccountBase shows that account's
						// first mail address; otherwise it shows its own credential username.
						string email = googleAccount.BindingAccount is BindingAccountBase bindingAccount ? bindingAccount.MailAddresses.First().Address : account.Configuration.Credentials.Username;

						this.onlineMeetingProviders.Add(new UIOnlineMeetingProvider(account.Configuration, this, email));
						break;
					// Bindable accounts configured to reuse already used credentials show their
					// binding account's username in place of their own.
					case IBindableAccount { BindingAccount: not null } pimAccount when account.Configuration is IBindableAccountConfiguration { AccountCredentialsModel: CredentialsModelTypes.AlreadyUsedCredentials }:
						this.onlineMeetingProviders.Add(new UIOnlineMeetingProvider(account.Configuration, this, pimAccount.BindingAccount.Configuration.Credentials.Username));
						break;
					default:
						this.onlineMeetingProviders.Add(new UIOnlineMeetingProvider(account.Configuration, this));
						break;
				}
			}

			// Binding happens after both passes so the grid receives the complete list, and
			// SelectFirst then selects the top row.
			this.dataGrid_OnlineMeeting_Providers.SetDataSource(this.onlineMeetingProviders);

			this.dataGrid_OnlineMeeting_Providers.SelectFirst();

			// The Add drop-down is rebuilt from scratch, which also drops the designer's
			// menuItem_Add_Custom entry. If no entries follow, controlButton_Add_DropDownOpening
			// shows the not-supported message.
			this.controlButton_Add.DropDownItems.Clear();

			// One entry is added per configuration the manager offers as new, except Vivomeetings,
			// which is skipped here.
			foreach (IOnlineMeetingAccountConfiguration configuration in Program.OnlineMeetingManager.GetNewConfigurations())
			{
				if (configuration is VivomeetingsAccountConfiguration)
				{
					continue;
				}

				var item = new ToolStripMenuItemEx(configuration.AccountName);
				item.Click += (sender, e) =>
				{
					switch (configuration)
					{
						case MeetnAccountConfiguration meetnConfiguration:
						{
							using (var dlg = new FormInputBox(SettingsOnlineMeetingsMeetnRoomNameTitle, SettingsOnlineMeetingsMeetnRoomNameDescription))
							{
								// Cancel or a blank entry returns before the configuration is
								// registered, so nothing is added.
								if (dlg.ShowDialog() != DialogResult.OK || string.IsNullOrWhiteSpace(dlg.Result))
								{
									return;
								}

                                var m = Regex.Match(dlg.Result, "meetn.com\\/(.*)");
                                if (m.Success)
                                {
                                    meetnConfiguration.RoomName = m.Groups[1].Value;
                                }
                                else
                                {
                                    meetnConfiguration.RoomName = dlg.Result;
                                }
                            }

							break;
						}
						case SmarterMailAccountConfiguration smarterMailConfiguration:
						{
							using (var dlg = new FormInputBox(SettingsOnlineMeetingsSmarterMailServerTitle, SettingsOnlineMeetingsSmarterMailServerDescription, "https://"))
							{
								if (dlg.ShowDialog() != DialogResult.OK || string.IsNullOrWhiteSpace(dlg.Result))
								{
									return;
								}

								// Text that is not an absolute URI, such as "mail.example.org"
								// without a scheme, ends the add without a message.
								if (!Uri.TryCreate(dlg.Result, UriKind.Absolute, out _))
								{
									return;
								}

								smarterMailConfiguration.ServerRoot = dlg.Result;
							}
							break;
						}
						case NextCloudTalkAccountConfiguration nextcloudTalkConfiguration:
						{
							using (var dlg = new FormInputBox(SettingsOnlineMeetingsNextcloudTalkServerTitle, SettingsOnlineMeetingsNextcloudTalkServerDescription, "https://"))
							{
								if (dlg.ShowDialog() != DialogResult.OK || string.IsNullOrWhiteSpace(dlg.Result))
								{
									return;
								}

								if (!Uri.TryCreate(dlg.Result, UriKind.Absolute, out _))
								{
									return;
								}

								nextcloudTalkConfiguration.ServerRoot = dlg.Result;
							}
							break;
						}
						default:
							break;
					}

					// The configuration is tracked so OnHandleDestroyed can detach the
					// PropertyChanged handler attached next. Registration with the manager follows
					// only after any prompt has succeeded.
					this.newConfigurations.Add(configuration);

					configuration.PropertyChanged += Configuration_PropertyChanged;

					Program.OnlineMeetingManager.OnlineMeetingProvidersConfigurations.Add(configuration);

					Form f = FindForm();

					if (f != null)
					{
						// A form hosting this control is restored before the grid is rebuilt.
						CommonUIUtils.Restore(f);
					}

					ReloadOnlineMeetingProviders();
				};

				this.controlButton_Add.DropDownItems.Add(item);
			}

			// Accounts that can provide meetings but have them switched off are offered by name
			// and username. Clicking one switches the feature on, and the account then appears in
			// the rebuild's second pass.
			foreach (IOnlineMeetingProvider account in Program.AccountManager.AllAccounts.OfType<IOnlineMeetingProvider>().Where(o => o.SupportsOnlineMeeting && !o.OnlineMeetingEnabled).ToList())
			{
				var item = new ToolStripMenuItemEx(account.OnlineMeetingProviderNameWithUsername);

				item.Click += (sender, e) =>
				{
					account.OnlineMeetingEnabled = true;

					ReloadOnlineMeetingProviders();
				};

				this.controlButton_Add.DropDownItems.Add(item);
			}

			// The drop-down content has changed, so the button is laid out and repainted.
			this.controlButton_Add.PerformLayout();
			this.controlButton_Add.Invalidate();
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Creates columns of online meeting grid.
		/// </summary>
		private void SetOnlineMeetingProvidersColumns()
		{
			// Columns are rebuilt between BeginUpdate and EndUpdate so the grid is updated once.
			this.dataGrid_OnlineMeeting_Providers.BeginUpdate();

			this.dataGrid_OnlineMeeting_Providers.Columns.Clear();

			// The Icon column has no binding. Its images come from
			// dataGrid_OnlineMeeting_Providers_CellNeedImage, which matches on the column name
			// "Icon".
			var iconColumn = new DataGridColumn("Icon", string.Empty, 45)
			{
				UseBindingImages = true,
				HorizontalAlign = HorizontalAlignment.Center,
				ContentVerticalAlign = VerticalAlignment.Center
			};

			this.dataGrid_OnlineMeeting_Providers.Columns.Add(iconColumn);

			var nameColumn = new DataGridColumn(SettingsOnlineMeetingsProviderName, 150)
			{
				Binding = nameof(UIOnlineMeetingProvider.Name)
			};

			this.dataGrid_OnlineMeeting_Providers.Columns.Add(nameColumn);

			var usernameColumn = new DataGridColumn(SettingsOnlineMeetingsProviderUsername, 300)
			{
				Binding = nameof(UIOnlineMeetingProvider.Username)
			};

			this.dataGrid_OnlineMeeting_Providers.Columns.Add(usernameColumn);

			this.dataGrid_OnlineMeeting_Providers.EndUpdate();
		}

		private void dataGrid_OnlineMeeting_Providers_CellNeedImage(object sender, DataGridCellNeedValueEventArgs e)
		{
			// Only the Icon column is served here; the other cells use their bindings to Name and
			// Username.
			if (e.Column?.Name == "Icon")
			{
				e.Value = ((UIOnlineMeetingProvider)e.BoundObject).Icon;
			}
		}

		private void controlButton_Add_DropDownOpening(object sender, CancelEventArgs e)
		{
			// With no entries in the drop-down there is nothing to add, so the user gets the
			// not-supported message instead.
			if (this.controlButton_Add.DropDownItems.Count == 0)
			{
				menuItem_Add_Custom_Click(sender, e);
			}
		}

		private void menuItem_Add_Custom_Click(object sender, EventArgs e)
		{
			MessageBox.Show(this, Base.NotSupportedAdding, Controls_base.Error, MessageBoxButtons.OK);
		}

		/// <summary>
		/// Handles changes on configurations added in this session. A Credentials change rebuilds
		/// the grid, a DefaultProvider change also rebuilds it, and every other property is
		/// ignored.
		/// </summary>
		private void Configuration_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName != nameof(IOnlineMeetingAccountConfiguration.Credentials))
			{
				if (e.PropertyName == nameof(MicrosoftTeamsAccountConfiguration.DefaultProvider))
				{
					// A Teams configuration left with an Unknown default provider is rejected.
					// After the error it is no longer watched, and its removal, queuing for close
					// and the rebuild are posted with SafeBeginInvoke rather than run inside this
					// notification.
					if (sender is MicrosoftTeamsAccountConfiguration msTeamsConfiguration && msTeamsConfiguration.DefaultProvider == OnlineMeetingProvider.Unknown)
					{
						MessageBox.Show(Base.MsTeamsUnknownMeetingProvider, Controls_base.Error);

						msTeamsConfiguration.PropertyChanged -= Configuration_PropertyChanged;

						this.SafeBeginInvoke(() =>
						{
							Program.OnlineMeetingManager.OnlineMeetingProvidersConfigurations.Remove(msTeamsConfiguration);
							this.removeOnClose.Add(msTeamsConfiguration);
							ReloadOnlineMeetingProviders();
						});
					}
				}
				else
				{
					return;
				}
			}

			// Reached for Credentials and DefaultProvider changes. The rebuild is posted, so for
			// an Unknown Teams provider it runs in addition to the rebuild queued above.
			this.SafeBeginInvoke(ReloadOnlineMeetingProviders);
		}

		#endregion

		#region Button Events

		private void controlButton_Remove_Click(object sender, EventArgs e)
		{
			// Nothing is selected, so there is no confirmation prompt and no change.
			if (this.dataGrid_OnlineMeeting_Providers.SelectedItems.Any() == false)
			{
				return;
			}

			if (MessageBox.Show(this, Controls_base.RemoveSettingsItemsDescription, Controls_base.RemoveSettingsItemsTItle, MessageBoxButtons.YesNo) != DialogResult.Yes)
			{
				return;
			}

			// ToList copies the selection before any configuration is removed or any account is
			// changed.
			foreach (var selected in this.dataGrid_OnlineMeeting_Providers.SelectedItems.Cast<UIOnlineMeetingProvider>().ToList())
			{
				IAccountConfiguration configuration = selected.Configuration;

				// A Zoom entry first has its access token revoked through its provider, using the
				// application's Zoom keys.
				if (configuration is ZoomAccountConfiguration zoomAccountConfiguration)
				{
					(Program.OnlineMeetingManager.GetOnlineMeetingProviderForConfigurationUid(zoomAccountConfiguration.ConfigurationUID) as ZoomOnlineMeetingProvider).RevokeAccessToken(OAuthHelper.ZOOM_APPLICATION_KEY, OAuthHelper.ZOOM_SECRET_KEY);
				}


				// Stand-alone online meeting configurations are deleted from the manager.
				// Configurations bound to another configuration, and account-based providers, stay
				// in place and only have online meetings switched off on their account.
				if (configuration is not IBindableAccountConfiguration { BindingConfigurationUID: not null } && configuration is IOnlineMeetingAccountConfiguration configurationOnlineMeet)
				{
					Program.OnlineMeetingManager.OnlineMeetingProvidersConfigurations.Remove(configurationOnlineMeet);
				}
				else
				{
					(Program.AccountManager.GetAccountById(configuration.ConfigurationUID) as IOnlineMeetingProvider).OnlineMeetingEnabled = false;
				}
			}

			// A single rebuild after the loop reflects all removals and disablings.
			ReloadOnlineMeetingProviders();
		}

		#endregion

		/// <summary>
		/// Detaches what OnLoad and the Add entries subscribed, so the manager and the added
		/// configurations stop calling into this control. It then removes the queued Teams
		/// configurations.
		/// </summary>
		protected override void OnHandleDestroyed(EventArgs e)
		{
			Program.OnlineMeetingManager.OnlineMeetingProvidersConfigurations.CollectionChanged -= OnlineMeetingProvidersConfigurations_CollectionChanged;

			foreach (IOnlineMeetingAccountConfiguration newConfiguration in this.newConfigurations)
			{
				newConfiguration.PropertyChanged -= Configuration_PropertyChanged;
			}

			this.newConfigurations.Clear();

			foreach (var removalConfiguration in this.removeOnClose)
			{
				Program.OnlineMeetingManager.OnlineMeetingProvidersConfigurations.Remove(removalConfiguration);
			}

			base.OnHandleDestroyed(e);
		}

		#region Designer

		private IContainer components;

		private TableLayoutPanel tableLayoutMain;

		private SeparatorBox group_OnlineMeeting_Providers;

		private FlowLayoutPanelEx flowLayouPanelOnlineMeetingProvidersButtons;

		private ControlButton controlButton_Add;

		private ToolStripMenuItemEx menuItem_Add_Custom;

		private ControlButton controlButton_Remove;

		private ControlButton controlButton_SetDefault;

		private ControlDataGrid dataGrid_OnlineMeeting_Providers;

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: a table holds a group box containing the provider grid and a row of
		/// Add, Remove and SetDefault buttons. The grid's CellNeedImage handler and the Add and
		/// Remove handlers are wired here.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof(ControlSettingsOnlineMeetings));
			this.tableLayoutMain = new TableLayoutPanel();
			this.group_OnlineMeeting_Providers = new SeparatorBox();
			this.dataGrid_OnlineMeeting_Providers = new ControlDataGrid();
			this.flowLayouPanelOnlineMeetingProvidersButtons = new FlowLayoutPanelEx();
			this.controlButton_Add = new ControlButton();
			this.menuItem_Add_Custom = new ToolStripMenuItemEx();
			this.controlButton_Remove = new ControlButton();
			this.controlButton_SetDefault = new ControlButton();
			this.tableLayoutMain.SuspendLayout();
			this.group_OnlineMeeting_Providers.SuspendLayout();
			this.flowLayouPanelOnlineMeetingProvidersButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutMain
			// 
			resources.ApplyResources(this.tableLayoutMain, "tableLayoutMain");
			this.tableLayoutMain.Controls.Add(this.group_OnlineMeeting_Providers, 0, 0);
			this.tableLayoutMain.Name = "tableLayoutMain";
			// 
			// group_OnlineMeeting_Providers
			// 
			resources.ApplyResources(this.group_OnlineMeeting_Providers, "group_OnlineMeeting_Providers");
			this.group_OnlineMeeting_Providers.BoxStyle = SeparatorBox.Style.Group;
			this.group_OnlineMeeting_Providers.Controls.Add(this.dataGrid_OnlineMeeting_Providers);
			this.group_OnlineMeeting_Providers.Controls.Add(this.flowLayouPanelOnlineMeetingProvidersButtons);
			this.group_OnlineMeeting_Providers.Name = "group_OnlineMeeting_Providers";
			this.tableLayoutMain.SetRowSpan(this.group_OnlineMeeting_Providers, 2);
			// 
			// dataGrid_OnlineMeeting_Providers
			// 
			this.dataGrid_OnlineMeeting_Providers.AllowGroupHeaderSelection = false;
			this.dataGrid_OnlineMeeting_Providers.AutomaticallyResizeColumnsToFit = true;
			this.dataGrid_OnlineMeeting_Providers.FullRowSelect = true;
			resources.ApplyResources(this.dataGrid_OnlineMeeting_Providers, "dataGrid_OnlineMeeting_Providers");
			this.dataGrid_OnlineMeeting_Providers.BorderStyle = BorderStyle.FixedSingle;
			this.dataGrid_OnlineMeeting_Providers.Name = "dataGrid_OnlineMeeting_Providers";
			this.dataGrid_OnlineMeeting_Providers.CellNeedImage += dataGrid_OnlineMeeting_Providers_CellNeedImage;
			// 
			// flowLayouPanelOnlineMeetingProvidersButtons
			// 
			resources.ApplyResources(this.flowLayouPanelOnlineMeetingProvidersButtons, "flowLayouPanelOnlineMeetingProvidersButtons");
			this.flowLayouPanelOnlineMeetingProvidersButtons.Controls.Add(this.controlButton_Add);
			this.flowLayouPanelOnlineMeetingProvidersButtons.Controls.Add(this.controlButton_Remove);
			this.flowLayouPanelOnlineMeetingProvidersButtons.Controls.Add(this.controlButton_SetDefault);
			this.flowLayouPanelOnlineMeetingProvidersButtons.Name = "flowLayouPanelOnlineMeetingProvidersButtons";
			// 
			// controlButton_Add
			// 
			this.controlButton_Add.DropDownItems.AddRange(new ToolStripItem[] { this.menuItem_Add_Custom });
			this.controlButton_Add.DropDownSplit = false;
			resources.ApplyResources(this.controlButton_Add, "controlButton_Add");
			this.controlButton_Add.Name = "controlButton_Add";
			this.controlButton_Add.DropDownOpening += controlButton_Add_DropDownOpening;
			// 
			// menuItem_Add_Custom
			// 
			this.menuItem_Add_Custom.Name = "menuItem_Add_Custom";
			resources.ApplyResources(this.menuItem_Add_Custom, "menuItem_Add_Custom");
			this.menuItem_Add_Custom.Click += menuItem_Add_Custom_Click;
			// 
			// controlButton_Remove
			// 
			resources.ApplyResources(this.controlButton_Remove, "controlButton_Remove");
			this.controlButton_Remove.Name = "controlButton_Remove";
			this.controlButton_Remove.Click += controlButton_Remove_Click;
			// 
			// controlButton_SetDefault
			// 
			resources.ApplyResources(this.controlButton_SetDefault, "controlButton_SetDefault");
			this.controlButton_SetDefault.Name = "controlButton_SetDefault";
			// 
			// ControlSettingsOnlineMeetings
			// 
			this.Controls.Add(this.tableLayoutMain);
			this.Name = "ControlSettingsOnlineMeetings";
			resources.ApplyResources(this, "$this");
			this.tableLayoutMain.ResumeLayout(false);
			this.tableLayoutMain.PerformLayout();
			this.group_OnlineMeeting_Providers.ResumeLayout(false);
			this.group_OnlineMeeting_Providers.PerformLayout();
			this.flowLayouPanelOnlineMeetingProvidersButtons.ResumeLayout(false);
			this.flowLayouPanelOnlineMeetingProvidersButtons.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
