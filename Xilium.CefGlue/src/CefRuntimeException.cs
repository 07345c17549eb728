/*
 * An exception type that takes only a message and passes it on.
 */
using System;

namespace Xilium.CefGlue
{
	public sealed class CefRuntimeException : Exception
	{
		public CefRuntimeException(string message) : base(message) { }
	}
}
