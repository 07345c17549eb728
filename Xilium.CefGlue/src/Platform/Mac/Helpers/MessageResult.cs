using System;
using ObjCRuntime;

namespace Xilium.CefGlue.Platform.Mac.Helpers
{
	/// <summary>
	/// Turns what a sent message returned into the register value a native caller would see:
	/// nothing (nil, void) is zero, an object is its handle, a bool is 1 or 0, a number or enum
	/// is its value.
	/// </summary>
	internal static class MessageResult
	{
		public static bool ToBool(object result) => ToIntPtr(result) != IntPtr.Zero;

		public static IntPtr ToIntPtr(object result)
		{
			switch (result) {
			case null: return IntPtr.Zero;
			case IntPtr p: return p;
			case INativeObject o: return o.Handle;
			case NativeHandle h: return h;
			case bool b: return new IntPtr(b ? 1 : 0);
			case nfloat f: return new IntPtr((long)(double)f);
			}
			var type = result.GetType();
			if (type.IsEnum) type = Enum.GetUnderlyingType(type);
			// Unsigned values keep their bits, as in a native register.
			if (type == typeof(ulong) || type == typeof(uint) || type == typeof(ushort) || type == typeof(byte))
				return new IntPtr(unchecked((long)Convert.ToUInt64(result)));
			return new IntPtr(Convert.ToInt64(result));
		}
	}
}
