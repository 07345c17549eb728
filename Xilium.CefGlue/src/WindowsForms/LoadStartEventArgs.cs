using System;

namespace Xilium.CefGlue.WindowsForms
{
	/// <summary>A frame of the browser starts loading a document.</summary>
	public class LoadStartEventArgs : EventArgs
	{
		public LoadStartEventArgs(CefFrame frame)
		{
			Frame = frame;
		}

		public CefFrame Frame { get; }
	}
}
