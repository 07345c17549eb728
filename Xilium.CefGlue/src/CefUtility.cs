using System.Diagnostics;

namespace Xilium.CefGlue
{
	internal static class CefUtility
	{
		/// <summary>A diagnostic line to the trace listeners.</summary>
		public static void WriteLine(string message) => Trace.WriteLine(message, "Xilium.CefGlue");

		public static string ToString(CefProcessMessage message) => message == null ? "null" : message.Name;
	}
}
