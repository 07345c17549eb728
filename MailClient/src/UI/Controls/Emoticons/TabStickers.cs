/*
 * Provides the sticker tab of the emoticon picker. It renders every sticker from the stickers
 * manager as a wrapping grid of images in the shared embedded browser and reports the one that is
 * picked. The search box is hidden and SetSearch ignores its input. The page is set at once if the
 * browser exists, or on the browser's first LoadEnd otherwise. A click, or Enter or Space, on a
 * sticker calls stickerSelected with the image's src, and the callback turns that into an
 * ItemSelected event.
 */
using System.Text;
using System.Windows.Forms;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls.CefWebBrowserEx;
using MailClient.Settings;
using MailClient.Utils;
using Xilium.CefGlue;
using Xilium.CefGlue.WindowsForms;

namespace MailClient.UI.Controls.Emoticons
{
	public class TabStickers : EmoticonTab
	{
		public TabStickers(ControlEmoticonTabs parent)
			: base(parent)
		{
		}
		public override void SetupView()
		{
			parentControl.SearchVisible = false;
			parentControl.GroupsVisible = false;

			// With no underlying browser yet, the page waits for LoadEnd; removing the handler
			// first prevents a double subscription.
			if (parentControl.Browser.Browser == null)
			{
				parentControl.Browser.LoadEnd -= webBrowser_LoadEnd;
				parentControl.Browser.LoadEnd += webBrowser_LoadEnd;
			}
			else
			{
				setHtml();
			}
			parentControl.Browser.AddMessageReceiveDelegate("FunctionCallback", webBrowser_JsFunctionCallback);
		}

		public override void Deactivate()
		{
			parentControl.Browser.RemoveMessageReceiveDelegate("FunctionCallback");
			parentControl.Browser.LoadEnd -= webBrowser_LoadEnd;
		}

		private void webBrowser_LoadEnd(object sender, EventArgs e)
		{
			// Unsubscribes itself so the page is set only once from this event.
			parentControl.Browser.LoadEnd -= webBrowser_LoadEnd;
			setHtml();
		}

		public override void SetSearch(string searchText)
		{
			// Not used here.
		}

		private void setHtml()
		{
			parentControl.Browser.SetDocumentHtml(createHtml());
			// The page is rebuilt from AllStickers on each call, so the list reflects the stickers
			// known at that moment.
			parentControl.Browser.RegisterFunctionCallback("stickerSelected");
		}

		private void webBrowser_JsFunctionCallback(CefProcessMessage message, CefFrame frame)
		{
			using (var msg = message.Arguments)
			{
				// The second argument is the src attribute, meaning the URL built by GetImageUrl
				// rather than the raw sticker id. It becomes both the item value and the inserted
				// img tag.
				if (msg.GetString(0) == "stickerSelected")
				{
					string stickerCID = msg.GetString(1);

					OnItemSelected(
						new ItemSelectedEventArgs(
							ItemKind.Sticker,
							stickerCID,
							$"<img src=\"{stickerCID}\"/>"));
				}
			}
		}

		private string createHtml()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("<html>\n" +
			"\t\t\t<head>\n" +
				"\t\t\t\t<style type='text/css'>\n" +
					"\t\t\t\t\t .sticker_container {\n" +
						"\t\t\t\t\t\tflex-flow: wrap;\n" +
						"\t\t\t\t\t\tdisplay: flex;\n" +
						"\t\t\t\t\t\tmargin: 10px;\n" +
						"\t\t\t\t\t\tuser-select: none;\n" +
					"\t\t\t\t\t}\n\n" +
					"\t\t\t\t\t.sticker {\n" +
						"\t\t\t\t\t\tpadding: 2px;\n" +
						"\t\t\t\t\t\tmargin: 2px;\n" +
						"\t\t\t\t\t\ttext-align: center;\n" +
					"\t\t\t\t\t}\n" +
					"\t\t\t\t\t.sticker:hover {\n" +
						"\t\t\t\t\t\tbackground-color: lightgray;\n" +
						"\t\t\t\t\t\tuser-select : none;\n" +
					"\t\t\t\t\t}\n" +
				"\t\t\t\t</style>\n" +
				"\t\t\t\t<script type='text/javascript'>\n" +
					"\t\t\t\t\tfunction assignHandlers()\n" +
					"\t\t\t\t\t{\n" +
						"\t\t\t\t\t\tvar stickerContainer = document.body.getElementsByClassName('sticker_container')[0];\n\n" +
						"\t\t\t\t\t\tfor (var i = 0; i < stickerContainer.childElementCount; i++)\n" +
						"\t\t\t\t\t\t{\n" +
							"\t\t\t\t\t\t\tstickerContainer.children[i].onclick = function()\n" +
							"\t\t\t\t\t\t\t{\n" +
								"\t\t\t\t\t\t\t\tif (typeof(stickerSelected) !== 'undefined')\n" +
									"\t\t\t\t\t\t\t\t\tstickerSelected(event.srcElement.getAttribute('src'));\n" +
							"\t\t\t\t\t\t\t}\n\n" +
							"\t\t\t\t\t\t\tstickerContainer.children[i].onkeydown = function(e)\n" +
							"\t\t\t\t\t\t\t{\n" +
								"\t\t\t\t\t\t\t\tif (e.which==13 || e.which==32)\n" +
								"\t\t\t\t\t\t\t\t{\n" +
									"\t\t\t\t\t\t\t\t\tif (typeof(stickerSelected) !== 'undefined')\n" +
										"\t\t\t\t\t\t\t\t\t\tstickerSelected(event.srcElement.getAttribute('src'));\n" +
									"\t\t\t\t\t\t\t\t\te.preventDefault();\n" +
								"\t\t\t\t\t\t\t\t}\n" +
							"\t\t\t\t\t\t\t}\n" +
						"\t\t\t\t\t\t}\n" +
					"\t\t\t\t\t}\n" +
				"\t\t\t\t</script>\n" +
			"\t\t\t</head>");
			// Handlers are attached in body onload, after every sticker image is already in the
			// container, so each child receives them.
			sb.AppendFormat("\n\t\t\t<body onload='assignHandlers()' style='background-color: {0}'>\n" +
				"\t\t\t\t<div class='sticker_container'>", parentControl.BackColor.ToHtml());
			sb.AppendLine();
			foreach (string stickerCID in Program.StickersManager.AllStickers)
			{
				// Each sticker id is turned into an image URL, and that URL is what the page sends
				// back on selection.
				string url = InternetProtocol.ImageProtocol.GetImageUrl(stickerCID, default(System.Drawing.Size), false);
				sb.AppendFormat("<img src='{0}' class='sticker' tabindex='0' />", url);
				sb.AppendLine();
			}
			sb.AppendLine("\n" +
				"\t\t\t\t</div>\n" +
				"\t\t\t</body>\n" +
				"\t\t\t</html>");

			return sb.ToString();
		}
	}
}
