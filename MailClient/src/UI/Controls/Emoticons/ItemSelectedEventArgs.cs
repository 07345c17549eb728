using System;

namespace MailClient.UI.Controls.Emoticons
{
	/// <summary>An item picked in an emoticon tab: its kind, what names it (a URL) and the HTML that puts it in a message.</summary>
	public class ItemSelectedEventArgs : EventArgs
	{
		public ItemSelectedEventArgs(ItemKind kind, string value, string html)
		{
			Kind = kind;
			ItemText = value;
			ItemHtml = html;
		}

		public ItemKind Kind { get; }

		public string ItemText { get; }

		public string ItemHtml { get; }
	}
}
