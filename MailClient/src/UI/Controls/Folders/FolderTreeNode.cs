using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MailClient.Accounts;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls.ControlTreeView;
using MailClient.Common.UI.TaskDialog;
using MailClient.ErrorReporter;
using MailClient.Resources.UI;
using MailClient.Storage;
using MailClient.Storage.Application;
using MailClient.Storage.Query;
using MailClient.Storage.Query.TextConversion;
using MailClient.UI.DataObjects;
using MailClient.UI.Folders;
using MailClient.UI.Forms;
using TaskDialog = MailClient.Common.UI.TaskDialog.TaskDialog;
using TreeNode = MailClient.Common.UI.Controls.ControlTreeView.TreeNode;

namespace MailClient.UI.Controls.Folders
{
	/// <summary>
	/// Tree entry for one folder. Draws color, icon and warning, picks which count to show, and
	/// accepts drops of items, files and other folder nodes.
	/// </summary>
	public class FolderTreeNode : TreeNodeEx, IPriorityTreeNode, IDropTreeNode, IAccountTreeNode, IWarningTreeNode
	{
		private Folder folder;
		
		public bool hasDummyChildren;

		private int priority;

		public FolderTreeNode(ControlFoldersBase control, Folder folder) :
			this(control, folder, GetDisplayName(control, folder))
		{
		}

		public FolderTreeNode(ControlFoldersBase control, Folder folder, string displayName) :
			base(control, displayName)
		{
			this.folder = folder;
			this.parentControl = control;
			this.ResetAppearance();
            this.OriginalDisplayName = folder?.DisplayName;
		}

		public virtual int Priority
		{
			get
			{
				return this.priority;
			}
			set
			{
				this.priority = value;
			}
		}

		public IAccount Account
		{
			get
			{
				return this.Folder.Account;
			}
		}

		public Folder Folder
		{
			get
			{
				return this.folder;
			}
			internal set
			{
				this.folder = value;
			}
		}

		public IViewProvider ViewProvider
		{
			get
			{
				return this.folder;
			}
		}
		
		public string OriginalDisplayName { get; set; }

		public virtual string DisplayName
		{
			get
			{
				return this.Folder.DisplayName;
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		private bool showWarning;

		public string VirtualPath { get; set; }
		
		public bool ShowWarning
		{
			get
			{
				return this.showWarning;
			}
			set
			{
				if (this.showWarning != value)
				{
					this.showWarning = value;
					ReportPropertyChanged("ShowWarning");
				}
			}
		}
		
		private bool warningHover;

		public bool WarningHover
		{
			get
			{
				return this.warningHover;
			}
			set
			{
				if (this.warningHover != value)
				{
					this.warningHover = value;
					ReportPropertyChanged("WarningHover");
				}
			}
		}

		private Rectangle warningBounds;

		public Rectangle WarningBounds
		{
			get
			{
				return this.warningBounds;
			}
			set
			{
				if (this.warningBounds != value)
				{
					this.warningBounds = value;
					ReportPropertyChanged("WarningBounds");
				}
			}
		}
		
		public override void ResetAppearance()
		{
			// With FilterFolderType on, only the control's default type bits and Root survive. So
			// a mixed-type folder is styled only by the kind this tree shows.
			var type = folder.Type;

			if (this.parentControl.FilterFolderType)
				type &= this.parentControl.DefaultFolderType | FolderType.Root;

			// Dummy folders are greyed out, except the virtual all-inbox entry. That entry is
			// styled like an account root in the next block, which overrides this one.
			if ((folder.dataObject.Flags & Folder.FolderFlags.Dummy) != 0 &&
			    folder.SpecialType != SpecialFolderType.VirtualAccountAllInboxFolder)
			{
				this.NodeFont = parentControl.FontNoSelect;
				this.ForeColor = SystemColors.GrayText;
			}

			if ((folder.SpecialType == SpecialFolderType.VirtualAccountAllInboxFolder) || (type & FolderType.Root) != 0)
			{
				this.NodeFont = this.parentControl.FontAccount;

				this.ForeColor = this.parentControl.TreeView.FirstLevelNodeForeColor;
			}

			// Account group nodes keep only font and color; icon, check color and warning are left
			// unchanged.
			if (this is AccountGroupTreeNode)
				return;
			
			if ((type & (FolderType.Calendar)) != 0)
			{
				if (this.parentControl.ShowCheckboxes)
				{
					this.CheckColor = UIUtils.GetFolderColor(folder, false);
				}
				else
				{
					// The image key includes the color, so every calendar with the same color
					// shares one cached preview image.
					string key = "colorpreset" + UIUtils.GetFolderColor(folder);

					parentControl.TreeView.ImageList.SetProvider(key,
						delegate(Graphics graphics, Size size)
						{
							return new ColorPreset(UIUtils.GetFolderColor(folder)).CreatePreview(graphics, ScaleUtils.Scale(parentControl, new Size(16, 16)));
						});

					this.CheckColor = UIUtils.GetFolderColor(folder, true);
					this.ImageKey = this.SelectedImageKey = key;
					this.AllowImageInvert = false;
				}
			}
			else
			{
				this.CheckColor = UIUtils.GetFolderColor(folder, true);

				if (folder.SpecialType != SpecialFolderType.None)
				{
					// A special folder shows no icon when a checkbox is drawn in its place.
					if (!this.parentControl.ShowCheckboxes || !this.ShowCheckbox)
						this.ImageList = parentControl.GetFolderImage(this);
					else
						this.ImageList = null;
				}
				else
				{
					this.NodeTopMargin = this.Level == 1 ? this.parentControl.AccountNodesTopMargin : 0;
				}
			}

			// The warning is set while a folder syncs. For root folders it is never cleared here,
			// so a connection warning set by the account entry survives a restyle.
			if ((folder.dataObject.Flags & Folder.FolderFlags.BeingSynchronized) != 0)
			{
				this.ShowWarning = true;
			}
			else if ((type & FolderType.Root) == 0)
			{
				this.ShowWarning = false;
			}
		}

		public virtual bool CountAll
		{
			get
			{
				return this.folder.SpecialType == SpecialFolderType.Inbox ||
					this.folder.SpecialType == SpecialFolderType.Flagged;
			}
		}
		
		public virtual bool CountRecent
		{
			get
			{
				var control = this.parentControl as controlMailFolders;

				if (control is null || control.ShowRecent == false)
					return false;

				return this.folder.SpecialType == SpecialFolderType.Sent ||
					this.folder.SpecialType == SpecialFolderType.Drafts ||
					this.folder.SpecialType == SpecialFolderType.Outbox;
			}
		}
		
		public virtual bool CountHighlight
		{
			get
			{
				return this.folder.SpecialType == SpecialFolderType.Inbox;
			}
		}
		
		/// <summary>
		/// Precedence is All, then Recent, then Unread. A folder that qualifies for both All and
		/// Recent always shows All.
		/// </summary>
		public FolderCount GetCount(bool useConversations)
		{
			if (CountAll)
				return GetCount(useConversations, FolderCountKind.All);
			else if (CountRecent)
				return GetCount(useConversations, FolderCountKind.Recent);
			else
				return GetCount(useConversations, FolderCountKind.Unread);
		}
		
		/// <summary>
		/// Saved-search folders (QueryTextAndFolders not null) count by query; physical folders
		/// read their cached counts. Anything else returns None.
		/// </summary>
		internal virtual FolderCount GetCount(bool useConversations, FolderCountKind kind)
		{
			var query = Folder.QueryTextAndFolders;

			if (query is not null)
			{
				var text = QueryTextConverter.StringToQuery(query.Text, this.folder.Type);

				// No folder list means search every account that holds this item type. The count
				// is the sum of the per-account results.
				if (query.Folders is null)
				{
					int count = 0;

					foreach (var account in Program.AccountManager.AccountsWithFolders.Where(a => AccountUtils.SupportsItemType(a, this.folder.Type)))
					{
						// The archive account is skipped unless the search asks for it.
						if (!query.IncludeArchive && account == Program.AccountManager.ArchiveAccount)
							continue;

						var queryToUse = text;

						if (!query.IncludeInternal)
							queryToUse = BooleanQuery.MatchAll(queryToUse, new NotQuery(new FolderFlagsQuery(FolderFlags.Internal)));

						if (!query.IncludeTrashAndSpam)
						{
							// Junk and Trash are excluded by folder id only when the account has
							// them; accounts without them add no filter.
							var folder = account.GetSpecialFolder(SpecialFolderType.Junk, false);

							if (folder is not null)
								queryToUse = BooleanQuery.MatchAll(queryToUse, new NotQuery(new FolderIdQuery(folder.Oid)));

							folder = account.GetSpecialFolder(SpecialFolderType.Trash, false);

							if (folder is not null)
								queryToUse = BooleanQuery.MatchAll(queryToUse, new NotQuery(new FolderIdQuery(folder.Oid)));
						}

						if (kind == FolderCountKind.All)
							count += useConversations ? account.FolderCache.AllItemFolder.ConversationItems.GetCount(queryToUse) : account.FolderCache.AllItemFolder.MailItems.GetCount(queryToUse);
						else if (kind == FolderCountKind.Recent)
							count += useConversations ? account.FolderCache.AllItemFolder.ConversationItems.GetCountRecent(queryToUse) : account.FolderCache.AllItemFolder.MailItems.GetCountRecent(queryToUse);
						else
							count += useConversations ? account.FolderCache.AllItemFolder.ConversationItems.GetCountUnseen(queryToUse) : account.FolderCache.AllItemFolder.MailItems.GetCountUnseen(queryToUse);
					}

					if (kind == FolderCountKind.All)
						return FolderCount.All(count);
					else if (kind == FolderCountKind.Recent)
						return FolderCount.Recent(count);
					else
						return FolderCount.Unread(count);
				}
				else
				{
					QueryCondition queryToUse = text;

					if (!query.IncludeInternal)
						queryToUse = BooleanQuery.MatchAll(queryToUse, new NotQuery(new FolderFlagsQuery(FolderFlags.Internal)));

					// A restriction query, when the folder has one, replaces the built query
					// entirely, including the Internal filter added above.
					queryToUse = Folder.RestrictionQuery ?? queryToUse;

					try
					{
						if (kind == FolderCountKind.All)
						{
							return FolderCount.All(
									useConversations ? query.Folders.Sum(f => f.ConversationItems.GetCount(queryToUse)) : query.Folders.Sum(f => f.MailItems.GetCount(queryToUse))
							);
						}
						else if (kind == FolderCountKind.Recent)
						{
							var count = useConversations ? query.Folders.Sum(f => f.ConversationItems.GetCountRecent(queryToUse)) : query.Folders.Sum(f => f.MailItems.GetCountRecent(queryToUse));
							
							// Recent falls back to Unread when it is zero. The account-wide branch
							// above has no such fallback and may return Recent(0).
							if (count > 0)
								return FolderCount.Recent(count);
						}

						return FolderCount.Unread(useConversations ? query.Folders.Sum(f => f.ConversationItems.GetCountUnseen(queryToUse)) : query.Folders.Sum(f => f.MailItems.GetCountUnseen(queryToUse)));
					}
					catch (NotSupportedException ex)
					{
						ex.Data["GlobalFolderPath"] = Folder.Path;
						ex.Data["GlobalFolderType"] = Folder.Type;
						ex.Data["GlobalFolderSpecialType"] = Folder.SpecialType;
						ex.Data["IncludeArchive"] = query.IncludeArchive;
						ex.Data["IncludeTrashAndSpam"] = query.IncludeTrashAndSpam;
						ex.Data["GlobalFolderContainedPaths"] = string.Join(";", query.Folders.Select(x => x.Path ?? string.Empty));

						Program.ErrorReporterFactory.Create().ReportException(ex, ReporterMode.AskUser);

						return FolderCount.None;
					}
				}
			}
			else if (Folder.HasPhysicalDataObject)
			{
				if (useConversations)
				{
					if (kind == FolderCountKind.All)
					{
						return FolderCount.All(Folder.ConversationItems.Count);
					}
					else if (kind == FolderCountKind.Recent)
					{
						var count = Folder.ConversationItems.CountRecent;

						// Same fallback: a zero recent count shows the unread count instead.
						if (count > 0)
							return FolderCount.Recent(count);
					}

					return FolderCount.Unread(Folder.ConversationItems.CountUnseen);
				}
				else
				{
					if (kind == FolderCountKind.All)
					{
						return FolderCount.All(Folder.MailItems.Count);
					}
					else if (kind == FolderCountKind.Recent)
					{
						var count = Folder.MailItems.CountRecent;

						if (count > 0)
							return FolderCount.Recent(count);
					}

					return FolderCount.Unread(Folder.MailItems.CountUnseen);
				}
			}

			return FolderCount.None;
		}
		
		public virtual void DragOver(DragEventArgs e)
		{
			// All checks run against the substitute folder for the tree's default type, not
			// against this node's folder itself.
			var substituteFolder = this.Folder.GetSubstituteFolder(this.parentControl.DefaultFolderType);

			if (substituteFolder.IsPhysicalOrCategory is false || substituteFolder.IsReadOnly)
			{
				e.Effect = DragDropEffects.None;

				return;
			}

			if (e.Data.GetDataPresent(typeof(TreeNodeDataObject)))
			{
				var treeNodeData = (TreeNodeDataObject)e.Data.GetData(typeof(TreeNodeDataObject)).EnsureNotNull();

				if (treeNodeData.Node is not FolderTreeNode dragNode)
				{
					e.Effect = DragDropEffects.None;

					return;
				}

				if (dragNode.Parent is DummyDropFolderTreeNode)
				{
					e.Effect = DragDropEffects.None;

					return;
				}

				// The delimiter is appended so "A/B" is not treated as inside "A/Bc". A folder
				// can't be dropped onto itself, its own subtree, or the parent it already has.
				string dragFolderPath = dragNode.Folder.Path + dragNode.Folder.Delimiter;
				string dropFolderPath = this.Folder.Path + this.Folder.Delimiter;

				// KeyState bit 8 is the Ctrl key: copy when held, otherwise move.
				e.Effect = (dropFolderPath.StartsWith(dragFolderPath) || object.Equals(dragNode.Folder.ParentFolder, substituteFolder)) ? DragDropEffects.None : (e.KeyState & 8) != 0 ? DragDropEffects.Copy : DragDropEffects.Move;

				return;
			}

			var substituteItemTypes = (ItemType)(substituteFolder.Type & ~FolderType.Root);
			
			var dataTypes = MailDataObject.GetCompatibleItemTypes(e.Data) |
				ScheduleDataObject.GetCompatibleItemTypes(e.Data) |
				ContactDataObject.GetCompatibleItemTypes(e.Data) |
				NoteDataObject.GetCompatibleItemTypes(e.Data);

			// Files and mail attachments are always copied, whatever the folder type or modifier
			// keys.
			if (e.Data.GetDataPresent(DataFormats.FileDrop) || MailAttachmentDataObject.IsMailAttachmentDataObject(e.Data))
			{
				e.Effect = DragDropEffects.Copy;

				return;
			}
			
			if ((substituteItemTypes & dataTypes) != 0)
			{
				e.Effect = (e.KeyState & 8) != 0 ? DragDropEffects.Copy : DragDropEffects.Move;
			}
			else if ((substituteItemTypes & (ItemType.Calendar | ItemType.Task)) != 0 && (dataTypes & ItemType.Mail) != 0)
			{
				e.Effect = DragDropEffects.Copy;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		public virtual void DragDrop(DragEventArgs e)
		{
			// Mail
			Folder folder;

			if ((folder = this.Folder.GetSubstituteFolder(FolderType.Inbox)) is not null)
				MailDataObject.PasteFromDataObject(e.Data, folder);
			
			// Schedule
			if ((folder = this.Folder.GetSubstituteFolder(FolderType.Calendar)) is not null)
				ScheduleDataObject.PasteFromDataObject(e.Data, folder);
			// Tasks get their own paste unless the task substitute is the same folder as the
			// calendar one. This keeps the items from being pasted twice.
			var taskFolder = this.Folder.GetSubstituteFolder(FolderType.Task);

			if (taskFolder is not null && taskFolder != folder)
				ScheduleDataObject.PasteFromDataObject(e.Data, taskFolder);

			// Contacts
			if ((folder = this.Folder.GetSubstituteFolder(FolderType.Contact)) is not null)
				ContactDataObject.PasteFromDataObject(e.Data, folder);

			// Notes
			if ((folder = this.Folder.GetSubstituteFolder(FolderType.Note)) is not null)
				NoteDataObject.PasteFromDataObject(e.Data, folder);

			// External content
			if (MailAttachmentDataObject.IsMailAttachmentDataObject(e.Data))
				MailAttachmentDataObject.PasteFromDataObject(e.Data, folder);

			// Folder drops come last, after any item payloads in the same data object were pasted.
			if (e.Data.GetDataPresent(typeof(TreeNodeDataObject)))
			{
				var treeNodeData = (TreeNodeDataObject)e.Data.GetData(typeof(TreeNodeDataObject)).EnsureNotNull();

				var dragNode = (FolderTreeNode)treeNodeData.Node;
				// The target is the substitute for the dragged folder's own type, which may differ
				// from this node's folder.
				var dropFolder = this.Folder.GetSubstituteFolder(dragNode.Folder.Type);

				string dragFolderPath = dragNode.Folder.Path + dragNode.Folder.Delimiter;
				string dropFolderPath = dropFolder.Path + dropFolder.Delimiter;

				if (dropFolderPath.StartsWith(dragFolderPath) is false && object.Equals(dragNode.Folder.ParentFolder, dropFolder) is false)
				{
					var selectedNode = this.parentControl.TreeView.SelectedNode as FolderTreeNode;

					// Copies and Drafts moves ask first if the setting is on. Ticking "don't ask
					// again" turns the setting off only after a Yes.
					if (e.Effect == DragDropEffects.Copy || dragNode.Folder.SpecialType == SpecialFolderType.Drafts)
					{
						if (Program.Settings.AskAfterDroppingFolder)
						{
							var dialog = new TaskDialog();

							dialog.Content = string.Format(e.Effect == DragDropEffects.Copy ? Controls_base.AreYouSureYouWantToCopyFolder : Controls_base.AreYouSureYouWantToMoveFolder, dragNode.Folder.DisplayName, dropFolder.DisplayPath);
							dialog.MainIcon = MessageBoxIcon.Question;
							dialog.WindowTitle = Controls_base.DropOperationConfirmation;
							dialog.CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No;
							dialog.DefaultButton = (int)DialogResult.Yes;
							dialog.VerificationFlagChecked = false;
							dialog.VerificationText = Controls_base.DontAskMeAgain;

							if (dialog.Show() != (int)DialogResult.Yes)
								return;

							Program.Settings.AskAfterDroppingFolder = !dialog.VerificationFlagChecked;
						}
					}

					// Filled in only by a move. Used below to select the folder once it has been
					// relocated.
					Folder? destFolder = null;
					
					FormLongOperation.InitOperation(e.Effect == DragDropEffects.Copy ? MailClient.Resources.UI.Forms.CopyingItems : MailClient.Resources.UI.Forms.MovingItems,
						delegate(CancellationToken cancellationToken)
						{
							if (e.Effect == DragDropEffects.Copy)
								dragNode.Folder.Copy(dropFolder, cancellationToken);
							else
								destFolder = dragNode.Folder.Move(dropFolder, cancellationToken);
						});

					this.Expand();

					// Reselect the dragnode in the new tree if the DragNode is currently selected.
					if (e.Effect != DragDropEffects.Copy && selectedNode == dragNode) // Don't do it if the action is copy because the source node is not affected
					{
						bool found = false;

						foreach (TreeNode node in this.Nodes)
						{
							if (node is not FolderTreeNode folderTreeNode)
								continue;

							if (folderTreeNode.Folder.Name == selectedNode.Folder.Name)
							{
								this.parentControl.TreeView.SelectedNode = node;
								
								found = true;

								break;
							}
						}

						if (!found)
						{
							this.parentControl.SelectedFolder = dropFolder;

							this.parentControl.folderToSelect = destFolder;
						}
					}
				}
			}
		}

		protected override void OnPropertyChanged(string property)
		{
			base.OnPropertyChanged(property);

			// Top-level style depends on Level, so ordinary folders restyle when reparented.
			// Special folders keep the style they already have.
			if (property == "Parent")
			{
				if (this.Parent is not null && this.folder.SpecialType == SpecialFolderType.None)
				{
					this.ResetAppearance();
				}
			}
		}
		
		private static string GetDisplayName(ControlFoldersBase control, Folder folder)
		{
			// More than one type bit set means a mixed tree. Ordinary folders then get the account
			// type in brackets, e.g. "Projects (IMAP)".
			bool findAccount = System.Numerics.BitOperations.PopCount((uint)control.DefaultFolderType) > 1;

			if (((control.DefaultFolderType == FolderType.All) || findAccount)
				&& folder.SpecialType == SpecialFolderType.None && folder.Account.IsSet())
			{
				var title = $"{folder.DisplayName} ({DesktopAccountUtils.AccountTypeToString(folder.Account.AccountType)})";

				return title;
			}
			else
			{
				return folder.DisplayName;
			}
		}
	}
}
