using System;

namespace Xilium.CefGlue.WindowsForms
{
	/// <summary>A frame of the browser could not load the address: why, and the address.</summary>
	public class LoadErrorEventArgs : EventArgs
	{
		public LoadErrorEventArgs(CefFrame frame, string errorText, string failedUrl)
		{
			Frame = frame;
			ErrorText = errorText;
			FailedUrl = failedUrl;
		}

		public CefFrame Frame { get; }

		public string ErrorText { get; }

		public string FailedUrl { get; }
	}
}
