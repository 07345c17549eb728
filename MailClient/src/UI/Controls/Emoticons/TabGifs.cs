/*
 * Provides the GIF tab of the emoticon picker. It fetches featured or searched GIFs as JSON from a
 * configurable server, turns them into an HTML page of three image columns and shows that page in
 * the shared embedded browser. SetupView waits for the browser's first LoadEnd if no browser
 * exists yet, then shows featured GIFs, and SetSearch switches between featured and search
 * results. Only one HTTP request is tracked at a time, in requestCTS, and it is cancelled by a new
 * request or by Deactivate. A click, or Enter or Space, on an image sends the full GIF URL back
 * through the gifSelected callback, which raises ItemSelected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls.CefWebBrowserEx;
using MailClient.Resources;
using MailClient.Utils;
using MailClient.Utils.Threading;
using Microsoft.Extensions.DependencyInjection;
using Xilium.CefGlue;
using Xilium.CefGlue.WindowsForms;

namespace MailClient.UI.Controls.Emoticons
{
	public class TabGifs : EmoticonTab
	{
		private const string API_KEY = "YOUR_TENOR_API_KEY";
		/// <summary>
		/// Width in pixels that each preview is normalised to before the column scale is applied;
		/// see GetGifInfos.
		/// </summary>
		private const int PREVIEW_GIF_SIZE = 200;
		/// <summary>
		/// Falls back to the default server when the setting is null; request paths are appended
		/// directly, so the value must end with a slash.
		/// </summary>
		private static string GifServer => Program.Settings.GifSearchServer ?? "https://g.tenor.com/";
		/// <summary>
		/// Source of the request in flight, or null when there is none; each GetResponse call
		/// replaces it.
		/// </summary>
		private CancellationTokenSource requestCTS = null;
		/// <summary>
		/// Cached featured page. Empty means no fetch has succeeded yet, so a failed fetch is tried
		/// again on the next showTrending.
		/// </summary>
		private string latestTrendingHtml = string.Empty;

		public TabGifs(ControlEmoticonTabs parent)
			: base(parent)
		{
		}

		public override void SetupView()
		{
			parentControl.SearchVisible = true;
			parentControl.GroupsVisible = false;

			// With no underlying browser yet, the page is set on LoadEnd instead; removing the
			// handler first keeps repeated SetupView calls from subscribing it twice.
			if (parentControl.Browser.Browser == null)
			{
				parentControl.Browser.LoadEnd -= webBrowser_LoadEnd;
				parentControl.Browser.LoadEnd += webBrowser_LoadEnd;
			}
			else
			{
				showTrending();
			}
			parentControl.Browser.AddMessageReceiveDelegate("FunctionCallback", webBrowser_JsFunctionCallback);
		}

		public override void Deactivate()
		{
			parentControl.Browser.RemoveMessageReceiveDelegate("FunctionCallback");
			parentControl.Browser.LoadEnd -= webBrowser_LoadEnd;
			// The indicator is hidden here because, once requestCTS is null, the cancelled
			// request's catch block no longer matches it and will not hide the indicator itself.
			if (requestCTS != null)
			{
				requestCTS.CancelSafelyAndDispose();
				requestCTS = null;
				parentControl.ControlWaitingVisible = false;
			}
		}

		private void webBrowser_LoadEnd(object sender, EventArgs e)
		{
			// Unsubscribes itself so the featured page is set only once.
			parentControl.Browser.LoadEnd -= webBrowser_LoadEnd;
			showTrending();
		}

		public override void SetSearch(string searchText)
		{
			// Null or empty text returns to featured GIFs, which reuses the cached page when there
			// is one.
			if (string.IsNullOrEmpty(searchText))
			{
				showTrending();
			}
			else
			{
				showSearch(searchText);
			}
		}

		/// <summary>
		/// A null response, or one without a results array, returns without changing the page or
		/// the cache.
		/// </summary>
		private async void showTrending()
		{
			if (string.IsNullOrEmpty(latestTrendingHtml))
			{
				string url = $"{GifServer}v2/featured?key={API_KEY}&media_filter=gif,tinygif";

				using (var jsonDoc = await GetResponse(url))
				{
					if (jsonDoc?.RootElement is not { } root)
						return;

					if (!root.TryGetProperty("results", out var results) || results.ValueKind != JsonValueKind.Array)
						return;

					latestTrendingHtml = composeHtml(in results);
				}
			}

			parentControl.Browser.SetDocumentHtml(latestTrendingHtml);
			parentControl.Browser.ExecuteJavaScript("window.scrollTo(0, 0);");

			parentControl.Browser.RegisterFunctionCallback("gifSelected");
		}

		private async void showSearch(string searchString)
		{
			// The query is escaped so spaces and symbols such as & stay inside the q parameter.
			string url = $"{GifServer}v2/search?key={API_KEY}&q={Uri.EscapeDataString(searchString)}&media_filter=gif,tinygif";

			using (var jsonDoc = await GetResponse(url))
			{
				if (jsonDoc?.RootElement is not { } root)
					return;

				if (!root.TryGetProperty("results", out var results) || results.ValueKind != JsonValueKind.Array)
					return;

				parentControl.Browser.SetDocumentHtml(composeHtml(in results));
				parentControl.Browser.ExecuteJavaScript("window.scrollTo(0, 0);");

				parentControl.Browser.RegisterFunctionCallback("gifSelected");
			}
		}

		private async Task<JsonDocument> GetResponse(string url)
		{
			// Cancels and releases the previous source before replacing it, so an earlier
			// request cannot finish last.
			requestCTS?.CancelSafelyAndDispose();
			// Keeps a local reference so the catch block can tell whether this request is still
			// the current one.
			CancellationTokenSource newCTS = requestCTS = new CancellationTokenSource();
			bool waiting = false;
			try
			{
				CancellationToken token = newCTS.Token;

				var client = Program.ServiceProvider.GetRequiredService<IHttpClientFactory>().CreateClient();

				parentControl.ControlWaitingVisible = waiting = true;
				// ConfigureAwait(true) resumes on the captured context so the waiting indicator is
				// changed from the thread that called this method; the later awaits do not touch
				// the control.
				using (HttpResponseMessage response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(true))
				{
					// The indicator is hidden as soon as the headers arrive. A non-success status
					// then throws into the catch.
					parentControl.ControlWaitingVisible = waiting = false;
					response.EnsureSuccessStatusCode();

					using (var dataStream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
					{
						return await JsonDocument.ParseAsync(dataStream, cancellationToken: token).ConfigureAwait(false);
					}
				}
			}
			catch
			{
				// Any failure, including cancellation, yields null. The indicator is hidden only
				// if this call showed it and no newer request has replaced requestCTS, so a
				// superseded request cannot hide a newer request's indicator.
				if (waiting && requestCTS == newCTS)
					parentControl.ControlWaitingVisible = false;
				return null;
			}
		}

		private string composeHtml(in JsonElement json)
		{
			var resultsBuilder = new StringBuilder();
			resultsBuilder.AppendLine("<html>\r\n" +
			"\t\t\t<head>\r\n" +
				"\t\t\t\t<style type='text/css'>\r\n" +
					"\t\t\t\t\tbody { margin : 0; }\r\n\r\n" +
					"\t\t\t\t\t .columns_container {\r\n" +
						"\t\t\t\t\t\tdisplay: flex;\r\n" +
					"\t\t\t\t\t}\r\n\r\n" +
					"\t\t\t\t\t .gif_container {\r\n" +
						"\t\t\t\t\t\tflex-direction: column;\r\n" +
						"\t\t\t\t\t\tdisplay: flex;\r\n" +
						"\t\t\t\t\t\tmargin: 0;\r\n" +
						"\t\t\t\t\t\tuser-select: none;\r\n" +
					"\t\t\t\t\t}\r\n\r\n" +
					"\t\t\t\t\t.result { \r\n" +
						"\t\t\t\t\t\tmargin-right: 5px;\r\n" +
						"\t\t\t\t\t\tmargin-bottom: 5px;\r\n" +
						"\t\t\t\t\t\tborder: 1px solid transparent;\r\n" +
					"\t\t\t\t\t}\r\n" +
					"\t\t\t\t\t.result:hover {\r\n" +
						"\t\t\t\t\t\tborder: 1px solid gray;\r\n" +
					"\t\t\t\t\t}\r\n" +
				"\t\t\t\t</style>\r\n" +
				"\t\t\t\t<script type='text/javascript'>\r\n" +
					"\t\t\t\t\tfunction gifClick(url)\r\n" +
					"\t\t\t\t\t{\r\n" +
						"\t\t\t\t\t\tif (typeof(gifSelected) !== 'undefined')\r\n" +
							"\t\t\t\t\t\t\tgifSelected(url);\r\n" +
					"\t\t\t\t\t}\r\n" +
					"\t\t\t\t\tfunction gifKeyDown()\r\n" +
					"\t\t\t\t\t{\r\n" +
						"\t\t\t\t\t\tif (event.which==13 || event.which==32)\r\n" +
						"\t\t\t\t\t\t{\r\n" +
							"\t\t\t\t\t\t\tif (typeof(gifSelected) !== 'undefined')\r\n" +
								"\t\t\t\t\t\t\t\tgifSelected(event.srcElement.getAttribute('download_url'));\r\n" +
							"\t\t\t\t\t\t\tevent.preventDefault();\r\n" +
						"\t\t\t\t\t\t}\t\t\t\t\t\t\r\n" +
					"\t\t\t\t\t}\r\n" +
				"\t\t\t\t</script>\r\n" +
			"\t\t\t</head>");
			resultsBuilder.AppendFormat("\r\n\t\t\t<body style='background-color: {0}'>\r\n" +
				"\t\t\t\t<div class='columns_container'>", parentControl.BackColor.ToHtml());
			resultsBuilder.AppendLine();

			float scaleFactor = ScaleUtils.GetScaleFactor(parentControl).Width;

			int cellAmount = 3;

			float padding = 20;
			// Per-column width divided by the preview width and by the DPI scale. For example,
			// with width 680 at scale 1: (680 − 20 − 15) / 3 = 215, and 215 / 200 = 1.075.
			float previewGifSize = ((parentControl.Browser.Width - (padding * scaleFactor) - (cellAmount * 5 * scaleFactor)) / cellAmount) / PREVIEW_GIF_SIZE / scaleFactor;

			var gifInfos = GetGifInfos(in json, previewGifSize);
			// Results are dealt round-robin into columns by index modulo 3. With seven GIFs,
			// column 0 gets 0, 3 and 6, column 1 gets 1 and 4, and column 2 gets 2 and 5.
			for (int i = 0; i < cellAmount; i++)
			{
				resultsBuilder.AppendLine("\t\t\t\t<div class='gif_container'>");
				for (int gifIndex = 0; gifIndex < gifInfos.Count; gifIndex++)
				{
					if (gifIndex % cellAmount == i)
					{
						var info = gifInfos[gifIndex];

						// The URLs are HTML-encoded because they sit in single-quoted attributes;
						// download_url carries the full GIF for the click and key handlers.
						resultsBuilder.AppendFormat("\t<img src='{0}' download_url='{1}' width='{2}' height='{3}' class='result' tabindex='0' onkeydown='gifKeyDown()' onclick='gifClick(this.getAttribute(\"download_url\"))' />",
							WebUtility.HtmlEncode(info.PreviewGifUrl), WebUtility.HtmlEncode(info.GifUrl), info.SizeInfo.Width, info.SizeInfo.Height);
						resultsBuilder.AppendLine();
					}
				}
				resultsBuilder.AppendLine("\t\t\t\t</div>");
			}

			resultsBuilder.AppendLine("\r\n\t\t\t\t</div>\r\n" +
				"\t\t\t</body>\r\n" +
				"\t\t\t</html>");
			return resultsBuilder.ToString();
		}

		/// <summary>
		/// Builds one entry per result that has a full GIF URL. The size is normalised to a
		/// 200-pixel width and then multiplied by scaleFactor.
		/// </summary>
		private static List<(string PreviewGifUrl, string GifUrl, Size SizeInfo)> GetGifInfos(in JsonElement resultsToken, float scaleFactor)
		{
			var gifInfos = new List<(string PreviewGifUrl, string GifUrl, Size SizeInfo)>();

			foreach (var resultToken in resultsToken.EnumerateArray())
			{
				if (resultToken.TryGetProperty("media_formats", out var media_formatsToken))
				{
					string downloadUrl = null;
					string previewUrl = null;

					int height = 0;
					int width = 0;

					if (media_formatsToken.TryGetProperty("gif", out var gifToken) && gifToken.TryGetProperty("url", out var downloadUrlToken))
					{
						downloadUrl = downloadUrlToken.GetString();
					}

					if (media_formatsToken.TryGetProperty("tinygif", out var tinyGifToken))
					{
						if (tinyGifToken.TryGetProperty("url", out var previewGifUrlToken))
						{
							previewUrl = previewGifUrlToken.GetString();
						}

						// Dimensions are read from the gif entry, and only when a tinygif entry
						// exists. For example, 400×300 gives a ratio of 0.5 and becomes 200×150;
						// without two usable dims the size stays 0×0.
						if (gifToken.TryGetProperty("dims", out var sizeToken) && sizeToken.ValueKind == JsonValueKind.Array && sizeToken.GetArrayLength() == 2)
						{
							TryGetIntFromTokenValue(sizeToken[0], out width);
							TryGetIntFromTokenValue(sizeToken[1], out height);

							if (width > 0)
							{
								float ratio = (float)PREVIEW_GIF_SIZE / width;
								width = PREVIEW_GIF_SIZE;
								height = (int)(height * ratio);
							}
						}
					}

					// Results without a full GIF URL are dropped, and a missing preview falls back
					// to the full GIF.
					if (!downloadUrl.IsNullOrEmpty())
					{
						// The factor is previewGifSize from composeHtml, so 200×150 at 1.075
						// becomes 215×161 after truncation.
						gifInfos.Add((previewUrl ?? downloadUrl, downloadUrl, new Size((int)(width * scaleFactor), (int)(height * scaleFactor))));
					}
				}
			}

			return gifInfos;
		}

		private void webBrowser_JsFunctionCallback(CefProcessMessage message, CefFrame frame)
		{
			// Argument 0 is the callback name and argument 1 is the URL passed by the page script.
			using (var msg = message.Arguments)
			{
				if (msg.GetString(0) == "gifSelected")
				{
					string gifUrl = msg.GetString(1);

					OnItemSelected(
						new ItemSelectedEventArgs(
							ItemKind.Gif, 
							gifUrl,
							$"<img src='{WebUtility.HtmlEncode(gifUrl)}' />"));
				}
			}
		}
		/// <summary>
		/// Accepts a JSON number or a numeric string such as "240". Anything else, or a value out
		/// of Int32 range, yields 0 and false.
		/// </summary>
		internal static bool TryGetIntFromTokenValue(JsonElement value, out int number)
		{
			if (value.ValueKind == JsonValueKind.Number)
				return value.TryGetInt32(out number);
			else if (value.ValueKind == JsonValueKind.String)
				return int.TryParse(value.GetString(), out number);

			number = 0;
			return false;
		}
	}
}
