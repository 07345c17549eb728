using System.Linq;
using System.Threading;

namespace Xilium.CefGlue
{
	/// <summary>
	/// One browser: the client, window info and settings it was made with, its main frame and the
	/// frames of its page, and a process-wide unique identifier (1, 2, 3, ... in order of creation).
	/// </summary>
	public sealed class CefBrowser
	{
		static int lastIdentifier;

		internal readonly CefClient client;
		internal readonly CefWindowInfo windowInfo;
		internal readonly CefBrowserSettings settings;
		readonly CefFrame mainFrame;
		readonly System.Collections.Generic.List<CefFrame> frames = new System.Collections.Generic.List<CefFrame>();

		public CefBrowser(CefClient client, CefWindowInfo windowInfo, CefBrowserSettings settings)
		{
			this.client = client;
			this.windowInfo = windowInfo;
			this.settings = settings;
			Identifier = Interlocked.Increment(ref lastIdentifier);
			mainFrame = new CefFrame(this);
		}

		public int Identifier { get; }

		public CefFrame GetMainFrame() => mainFrame;

		/// <summary>The frame with the focus: the one the user last acted in (whose page last sent a message), else the main frame.</summary>
		public CefFrame GetFocusedFrame() => FocusedFrame ?? mainFrame;

		internal CefFrame FocusedFrame { get; set; }

		/// <summary>The frame of the name (or address); null when the page has none.</summary>
		public CefFrame GetFrame(string name) => name == mainFrame.Name || name == mainFrame.Url ? mainFrame : frames.Find(f => f.Name == name || f.Url == name);

		/// <summary>The page's frames: the main frame, then the others.</summary>
		internal System.Collections.Generic.IEnumerable<CefFrame> Frames => new[] { mainFrame }.Concat(frames);

		/// <summary>Makes the frames of the page (its main frame's document's iframes: address, name) in place of those it had.</summary>
		internal System.Collections.Generic.IReadOnlyList<CefFrame> SetFrames(System.Collections.Generic.IEnumerable<(string Url, string Name)> pageFrames)
		{
			frames.Clear();
			FocusedFrame = null;
			foreach (var (url, name) in pageFrames)
				frames.Add(new CefFrame(this) { Url = url, Name = name });
			return frames.ToArray();
		}

		/// <summary>The host side of the browser (finding in its page).</summary>
		public CefBrowserHost GetHost() => new CefBrowserHost(this);

		/// <summary>The view showing the browser's page; null for a browser without one.</summary>
		public CefWebView WebView { get; set; }

		/// <summary>The text of the last find (CefBrowserHost.Find); null when none goes on.</summary>
		public string FindText { get; internal set; }

		/// <summary>The addresses marked visited (CefBrowserHost.AddVisitedUrl), so links to them show as visited.</summary>
		public System.Collections.Generic.ISet<string> VisitedUrls { get; } = new System.Collections.Generic.HashSet<string>();

		/// <summary>How many times the last find's text is in the page.</summary>
		public int FindCount { get; internal set; }

		/// <summary>The occurrence the last find is at, from 1; 0 for none.</summary>
		public int FindActiveMatch { get; internal set; }
	}
}
