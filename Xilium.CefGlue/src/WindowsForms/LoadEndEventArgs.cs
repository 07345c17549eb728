using System;

namespace Xilium.CefGlue.WindowsForms
{
	/// <summary>A frame of the browser has finished loading its document.</summary>
	public class LoadEndEventArgs : EventArgs
	{
		public LoadEndEventArgs(CefFrame frame)
		{
			Frame = frame;
		}

		public CefFrame Frame { get; }
	}
}
