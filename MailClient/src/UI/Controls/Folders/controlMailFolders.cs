namespace MailClient.UI.Controls.Folders
{
	/// <summary>The tree of mail folders; with ShowRecent, Sent, Drafts and Outbox count their recent messages.</summary>
	public class controlMailFolders : controlFolders
	{
		public bool ShowRecent { get; set; }
	}
}
