/*
 * Pre-key and key event hooks; by default both return false, and OnPreKeyEvent reports the key as
 * not a shortcut.
 */
using System;
using Xilium.CefGlue.Platform.Mac;

namespace Xilium.CefGlue
{
	public unsafe abstract class CefKeyboardHandler
	{
		protected virtual bool OnPreKeyEvent(CefBrowser browser, CefKeyEvent keyEvent, IntPtr os_event, out bool isKeyboardShortcut) { isKeyboardShortcut = false; return false; }
		protected virtual bool OnKeyEvent(CefBrowser browser, CefKeyEvent keyEvent, IntPtr osEvent) { return false; }
	}
}
