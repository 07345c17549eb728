/*
 * Find-result callback that subclasses must implement.
 */
using Xilium.CefGlue.Platform.Mac;

namespace Xilium.CefGlue
{
	public unsafe abstract class CefFindHandler
	{
		protected abstract void OnFindResult(CefBrowser browser, int identifier, int count, CefRectangle selectionRect, int activeMatchOrdinal, bool finalUpdate);

		/// <summary>
		/// Supplies an empty selection rectangle and sets finalUpdate to true on every report.
		/// </summary>
		internal void ReportFindResult(CefBrowser browser, int identifier, int count, int activeMatchOrdinal)
		{
			OnFindResult(browser, identifier, count, new CefRectangle(), activeMatchOrdinal, true);
		}
	}
}
