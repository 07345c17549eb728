using System;

namespace MailClient.UI.Controls.Emoticons
{
	/// <summary>
	/// A tab of ControlEmoticonTabs: it sets up the shared browser and search box when shown
	/// (SetupView), lets go of them when another is (Deactivate), and tells of the item picked.
	/// </summary>
	public abstract class EmoticonTab
	{
		protected readonly ControlEmoticonTabs parentControl;

		protected EmoticonTab(ControlEmoticonTabs parent)
		{
			parentControl = parent;
		}

		public event EventHandler<ItemSelectedEventArgs> ItemSelected;

		public abstract void SetupView();

		public abstract void Deactivate();

		/// <summary>What is typed in the search box; empty for none.</summary>
		public abstract void SetSearch(string searchText);

		protected void OnItemSelected(ItemSelectedEventArgs e)
		{
			ItemSelected?.Invoke(this, e);
		}
	}
}
