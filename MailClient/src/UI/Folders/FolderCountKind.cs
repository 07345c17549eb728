namespace MailClient.UI.Folders
{
	/// <summary>Which items of a folder a count is of.</summary>
	public enum FolderCountKind
	{
		All,
		Recent,
		Unread
	}
}
