using System;
using System.Text.RegularExpressions;

namespace Xilium.CefGlue
{
	/// <summary>
	/// The browser's host side: finding a text in its page. The page here is its frames' documents'
	/// HTML, so a find counts the text's occurrences in their text (their markup left out) and
	/// reports them to the client's find handler; the browser keeps the search (FindText, FindCount).
	/// </summary>
	public sealed class CefBrowserHost : IDisposable
	{
		internal CefBrowserHost(CefBrowser browser) { Browser = browser; }

		public CefBrowser Browser { get; }

		/// <summary>Finds the text; findNext moves to the next (or, not forward, previous) occurrence of the same search.</summary>
		public void Find(int identifier, string searchText, bool forward, bool matchCase, bool findNext)
		{
			string html = string.Join("\n", System.Linq.Enumerable.Select(Browser.Frames, frame => frame.Html));
			string text = System.Net.WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(html, @"<(script|style)\b.*?</\1\s*>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase), "<[^>]*>", " "));
			int count = string.IsNullOrEmpty(searchText) ? 0 : Regex.Matches(text, Regex.Escape(searchText), matchCase ? RegexOptions.None : RegexOptions.IgnoreCase).Count;
			int ordinal;
			if (findNext && searchText == Browser.FindText && count > 0)
				ordinal = ((Browser.FindActiveMatch - 1 + (forward ? 1 : -1)) % count + count) % count + 1;
			else
				ordinal = count > 0 ? 1 : 0;
			Browser.FindText = searchText;
			Browser.FindCount = count;
			Browser.FindActiveMatch = ordinal;
			Browser.client?.CefFindHandler?.ReportFindResult(Browser, identifier, count, ordinal);
		}

		/// <summary>Ends the search; clearSelection drops its marks.</summary>
		public void StopFinding(bool clearSelection)
		{
			Browser.FindText = null;
			Browser.FindCount = 0;
			Browser.FindActiveMatch = 0;
		}

		/// <summary>Marks the address as visited in the browser's history.</summary>
		public void AddVisitedUrl(string url)
		{
			Browser.VisitedUrls.Add(url);
		}

		public void Dispose() { }
	}
}
