/*
 * Declares the enumerations of the CefGlue API that are used here. Those marked Flags are bit
 * sets, and each named member is one bit meant to be combined with |.
 */
using System;

namespace Xilium.CefGlue
{
	public enum CefProcessId { Browser, Renderer }

	/// <summary>
	/// Each modifier and each mouse button has its own bit, so Shift held with the left button
	/// gives 2 | 16 = 18.
	/// </summary>
	[Flags]
	public enum CefEventFlags : uint
	{
		None = 0,
		CapsLockOn = 1 << 0,
		ShiftDown = 1 << 1,
		ControlDown = 1 << 2,
		AltDown = 1 << 3,
		LeftMouseButton = 1 << 4,
		MiddleMouseButton = 1 << 5,
		RightMouseButton = 1 << 6,
		CommandDown = 1 << 7,
	}

	public enum CefFileDialogMode { Open, OpenMultiple, OpenFolder, Save }

	/// <summary>
	/// Disable stands apart at 99, while the other levels count up from Default = 0 to Error = 4.
	/// </summary>
	public enum CefLogSeverity { Default, Verbose, Info, Warning, Error, Disable = 99 }

	[Flags]
	public enum CefDragOperationsMask : uint
	{
		/// <summary>
		/// Every has all 32 bits set, so it contains Copy through Delete (1 to 32) and any bit not
		/// named here.
		/// </summary>
		None = 0, Copy = 1, Link = 2, Generic = 4, Private = 8, Move = 16, Delete = 32, Every = uint.MaxValue
	}

	public enum CefFocusSource { Navigation, System }

	public enum CefJSDialogType { Alert, Confirm, Prompt }

	public enum CefContextMenuMediaType { None, Image, Video, Audio, File, Plugin }

	/// <summary>What can be done with the editable text or selection a context menu is opened on.</summary>
	[System.Flags]
	public enum CefContextMenuEditState
	{
		/// <summary>
		/// A selection that can be cut, copied and deleted but not undone is CanCut | CanCopy |
		/// CanDelete = 4 + 8 + 32 = 44.
		/// </summary>
		None = 0,
		CanUndo = 1 << 0,
		CanRedo = 1 << 1,
		CanCut = 1 << 2,
		CanCopy = 1 << 3,
		CanPaste = 1 << 4,
		CanDelete = 1 << 5,
		CanSelectAll = 1 << 6,
		CanTranslate = 1 << 7
	}

	public enum CefWindowOpenDisposition
	{
		Unknown, CurrentTab, SingletonTab, NewForegroundTab, NewBackgroundTab, NewPopup, NewWindow, SaveToDisk, OffTheRecord, IgnoreAction
	}

	/// <summary>When links in editable web content are followed; WebKit's values 0..4.</summary>
	public enum WebKitEditableLinkBehavior { Default, AlwaysLive, OnlyLiveWithShiftKey, LiveWhenNotFocused, NeverLive }
}
