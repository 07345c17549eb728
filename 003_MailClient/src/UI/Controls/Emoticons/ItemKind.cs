namespace MailClient.UI.Controls.Emoticons
{
	/// <summary>What was picked in an emoticon tab.</summary>
	public enum ItemKind
	{
		Gif,
		Sticker
	}
}
