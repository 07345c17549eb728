using MailClient.Accounts;
using MailClient.Common.UI.Controls;
using MailClient.Common.UI.ImageList;
using MailClient.Protocols.Imap;
using MailClient.Storage.Application;
using System.Collections.Generic;
using System.Drawing;

namespace MailClient.UI.Controls.Folders
{
	/// <summary>
	/// Account entry: shows the account avatar and connection warning, and tracks the progress
	/// animation and running operations.
	/// </summary>
	public class RootFolderTreeNode : FolderTreeNode
	{
		public ConnectionException LastConnectionException;

		public int AnimationProgress;
		public static int DefaultAnimationFadeIn = 5;
		public static int DefaultAnimationFadeOut = 5;
		public int AnimationFadeIn;
		public int AnimationFadeOut;

		public ControlWaiting? cw;
		
		public HashSet<int> OperationsInProgress = new();

		public int ProcessToken { get; } = MailClient.Storage.Application.Status.StatusUpdate.GetNextToken();

		public RootFolderTreeNode(controlFolders control, Folder folder)
			: base(control, folder)
		{
            if (folder.Account.IsSet())
			{
				this.UpdateWarning();
				
				this.OperationsInProgress = new();

				this.resetAvatar();
			}
		}

		/// <summary>The warning follows the account's state, what failed kept for its balloon.</summary>
		public void UpdateWarning()
		{
			// Warn only when the account is offline because of a connection or authentication
			// failure; other offline reasons show no warning.
			this.ShowWarning = this.Folder.Account.GetOnlineState(out var reason) is false && reason is OfflineReason.ConnectionFailure or OfflineReason.Authentication;
			this.LastConnectionException = this.ShowWarning ? new ConnectionException(reason == OfflineReason.Authentication ? MailClient.Resources.UI_base.ConnectionFailedSignIn : MailClient.Resources.UI_base.ConnectionFailedServer) : null;
		}

		private void resetAvatar()
		{
			var configuration = this.Folder.Account.Configuration;
			
			// Archive accounts use a fixed icon that may be inverted; avatars are never inverted.
			if (configuration is IceWarpArchiveImapAccountConfiguration)
			{
				this.ImageList = MultiResImageResources.Archive;
				this.AllowImageInvert = true;

				return;
			}

			var imageList = AccountAvatarCache.GetAccountImageList(this.Folder.Account);

			if (imageList is not null)
			{
				this.ImageList = imageList;
			}
			else
			{
				// With no cached image list, a single 128×128 avatar is added as the extra-large
				// image.
				this.ImageList = new();
				this.ImageList.AddImage(AccountAvatarCache.GetAccountImage(this.Folder.Account, new Size(128, 128)), ImageListSize.ExtraLarge);
			}

			this.AllowImageInvert = false;
		}

		public override void ResetAppearance()
		{
			// The base call runs first, then the avatar is set again, so it replaces any icon the
			// base call set.
			base.ResetAppearance();

			if (this.Folder.Account.IsSet())
			{
				this.resetAvatar();
			}
		}
	}
}
