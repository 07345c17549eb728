using System;
using ObjCRuntime;
using Xilium.CefGlue.Platform.Mac.Helpers;

namespace Xilium.CefGlue.Platform.Mac
{
	/// <summary>Native entry points of the macOS platform layer.</summary>
	internal static class MacApi
	{
		/// <summary>
		/// objc_msgSend, one entry point per signature. Each sends the selector to the receiver
		/// (a super handle sends it to the receiver's base class implementation) through the
		/// runtime's message dispatch; a zero receiver gives false, zero or nothing.
		/// </summary>
		internal static class LibObjc
		{
			public static bool bool_objc_msgSend_IntPtr(IntPtr receiver, IntPtr selector, IntPtr arg1)
			{
				return MessageResult.ToBool(Messaging.Send(receiver, selector, arg1));
			}

			public static IntPtr IntPtr_objc_msgSend_IntPtr(IntPtr receiver, IntPtr selector, IntPtr arg1)
			{
				return MessageResult.ToIntPtr(Messaging.Send(receiver, selector, arg1));
			}

			public static void void_objc_msgSend_IntPtr(IntPtr receiver, IntPtr selector, IntPtr arg1)
			{
				Messaging.Send(receiver, selector, arg1);
			}

			public static void void_objc_msgSend_Int(IntPtr receiver, IntPtr selector, int arg1)
			{
				Messaging.Send(receiver, selector, arg1);
			}
		}
	}
}
