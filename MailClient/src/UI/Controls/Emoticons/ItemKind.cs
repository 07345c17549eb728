namespace MailClient.UI.Controls.Emoticons
{
	/// <summary>What was picked in an emoticon tab.</summary>
	public enum ItemKind
	{
		Gif,
		Sticker,
		/// <summary>Text (an emoji) to put in as it is.</summary>
		Text
	}
}
