using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MailClient.Common.UI.Controls;
using MailClient.Resources.UI;

namespace MailClient.UI.Controls.Emoticons
{
	/// <summary>
	/// The emoticon picker: a button for each tab (GIFs, stickers), the search box and the groups
	/// row the shown tab asks for, and the browser the tab draws its page in. ItemSelected tells of
	/// the item picked in any tab.
	/// </summary>
	public class ControlEmoticonTabs : UserControl
	{
		private readonly FlowLayoutPanel tabButtons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
		private readonly System.Windows.Forms.TextBox search = new System.Windows.Forms.TextBox { Dock = DockStyle.Top };
		private readonly FlowLayoutPanel groups = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
		private readonly ControlWaiting waiting = new ControlWaiting { Size = new System.Drawing.Size(32, 32), Visible = false };
		private readonly List<EmoticonTab> tabs = new List<EmoticonTab>();
		private EmoticonTab activeTab;

		public ControlEmoticonTabs()
		{
			Browser = new Common.UI.Controls.CefWebBrowserEx.CefWebBrowserEx { Dock = DockStyle.Fill };
			Controls.Add(waiting);
			Controls.Add(Browser);
			Controls.Add(groups);
			Controls.Add(search);
			Controls.Add(tabButtons);
			search.TextChanged += (sender, e) => activeTab?.SetSearch(search.Text);
			AddTab(Controls_base.Gifs, new TabGifs(this));
			AddTab(Controls_base.Stickers, new TabStickers(this));
		}

		/// <summary>The browser the tabs draw in.</summary>
		public Common.UI.Controls.CefWebBrowserEx.CefWebBrowserEx Browser { get; }

		public event EventHandler<ItemSelectedEventArgs> ItemSelected;

		public IReadOnlyList<EmoticonTab> Tabs => tabs;

		/// <summary>The tab shown; setting it lets the one before go and sets up the new one.</summary>
		public EmoticonTab ActiveTab
		{
			get => activeTab;
			set
			{
				if (activeTab == value)
					return;
				var before = activeTab;
				activeTab = null;
				before?.Deactivate();
				search.Text = string.Empty;
				activeTab = value;
				activeTab?.SetupView();
			}
		}

		public bool SearchVisible
		{
			get => search.Visible;
			set => search.Visible = value;
		}

		public bool GroupsVisible
		{
			get => groups.Visible;
			set => groups.Visible = value;
		}

		/// <summary>Whether the turning arc shows, over the middle of the browser.</summary>
		public bool ControlWaitingVisible
		{
			get => waiting.Visible;
			set
			{
				waiting.Left = Browser.Left + (Browser.Width - waiting.Width) / 2;
				waiting.Top = Browser.Top + (Browser.Height - waiting.Height) / 2;
				waiting.Visible = value;
				waiting.BringToFront();
			}
		}

		private void AddTab(string caption, EmoticonTab tab)
		{
			tabs.Add(tab);
			tab.ItemSelected += (sender, e) => ItemSelected?.Invoke(this, e);
			var button = new Button { Text = caption, AutoSize = true, FlatStyle = FlatStyle.Flat };
			button.Click += (sender, e) => ActiveTab = tab;
			tabButtons.Controls.Add(button);
			ActiveTab ??= tab;
		}
	}
}
