using System.Threading;

namespace Xilium.CefGlue
{
	/// <summary>
	/// One browser: the client, window info and settings it was made with, its main frame, and a
	/// process-wide unique identifier (1, 2, 3, ... in order of creation).
	/// </summary>
	public sealed class CefBrowser
	{
		static int lastIdentifier;

		internal readonly CefClient client;
		internal readonly CefWindowInfo windowInfo;
		internal readonly CefBrowserSettings settings;
		readonly CefFrame mainFrame;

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
	}
}
