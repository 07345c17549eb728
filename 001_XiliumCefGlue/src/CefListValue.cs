namespace Xilium.CefGlue
{
	public sealed class CefListValue { }
}
