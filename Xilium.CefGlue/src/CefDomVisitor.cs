/*
 * Abstract visitor that subclasses implement to receive a DOM document.
 */
using Xilium.CefGlue.Platform.Mac;

namespace Xilium.CefGlue
{
	public unsafe abstract class CefDomVisitor
	{
		protected abstract void Visit(CefDomDocument document);
	}
}
