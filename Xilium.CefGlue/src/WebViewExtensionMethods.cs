/*
 * Helpers that reach WebKit and AppKit features through raw Objective-C messages and view-tree
 * walks. Most selector senders first check RespondsToSelector and do nothing when that check
 * fails; SetEditingDelegate sends without checking. EditingDelegateChanger swaps a web view's
 * editing delegate for the length of a using block, and the edit commands use it to run cut, copy,
 * paste and select-all with a blank delegate in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppKit;
using CoreFoundation;
using Foundation;
using ObjCRuntime;
using WebKit;
using CoreGraphics;

namespace Xilium.CefGlue {
	public class EditingDelegateChanger : IDisposable {
		WebView view;
		NSObject prev;
		/// <summary>
		/// Remembers the current delegate before installing the new one. Dispose puts the
		/// remembered delegate back, even if it is null, and drops both references, so a second
		/// Dispose or a null web view does nothing.
		/// </summary>
		public EditingDelegateChanger(WebView webView,NSObject dlg) {
			view = webView;
			prev = webView?.EditingDelegate;
			view?.SetEditingDelegate(dlg);
		}
		public void Dispose() {
			view?.SetEditingDelegate(prev);
			prev = null;
			view = null;
		}
	}
	public static class WebViewExtensions {
		public static void SetEditableLinkBehavior(this WebPreferences preferences, WebKitEditableLinkBehavior behavior) {
			Selector selector = new Selector("setEditableLinkBehavior:");
			if(preferences.RespondsToSelector(selector))
				MacApi.LibObjc.void_objc_msgSend_Int(preferences.Handle, selector.Handle,(int)behavior);
		}
		public static void SetEditingDelegate(this WebView webView, NSObject value) {
			Selector selector = new Selector("setEditingDelegate:");
			MacApi.LibObjc.void_objc_msgSend_IntPtr(webView.Handle, selector.Handle, value?.Handle ?? NativeHandle.Zero);
		}
		public static void StopLoading(this WebView webView, NSObject sender) {
			Selector selector = new Selector("stopLoading:");
			if(webView.RespondsToSelector(selector))
				MacApi.LibObjc.void_objc_msgSend_IntPtr(webView.Handle, selector.Handle, sender?.Handle ?? IntPtr.Zero);
		}
		public static void AddVisitedLinks(this WebView webView, NSArray array) {
			if(array == null || array.Count <= 0) return;
			Selector selector = new Selector("addVisitedLinks:");
			if(webView.RespondsToSelector(selector))
				MacApi.LibObjc.void_objc_msgSend_IntPtr(webView.Handle, selector.Handle, array.Handle);
		}
		/// <summary>
		/// Works depth-first: a scroll view gets any missing scrollers created and both sized, then
		/// every subview is visited, so nested scroll views at any depth are covered. A null view
		/// does nothing.
		/// </summary>
		public static void ApplyScrollerSize(this NSView view,NSControlSize value) {
			if(view is NSScrollView scroll) {
				scroll.VerticalScroller ??= new NSScroller();
				scroll.VerticalScroller.ControlSize = value;
				scroll.HorizontalScroller ??= new NSScroller();
				scroll.HorizontalScroller.ControlSize = value;
			}
			if(view != null) {
				foreach(NSView sub in view.Subviews) {
					if(sub == null) continue;
					sub.ApplyScrollerSize(value);
				}
			}
		}
		/// <summary>
		/// One timer for the whole process: while an emulation is running, further calls on any
		/// view return at once.
		/// </summary>
		static NSTimer t;
		public static void EmulateSmoothScroll(this WebView view,bool up,double speed = 1) {
			if(t != null) return;
			// The mouse position is in window coordinates; it is converted into this view's space
			// and then into the superview's, which is the space HitTest expects.
			var posScreen = view.Window.MouseLocationOutsideOfEventStream;
			var posOut = view.ConvertPointFromView(posScreen, null);
			var inner = view.ConvertPointToView(posOut,view.Superview);
			var target = view.HitTest(inner);
			List<(nfloat,NSEventPhase,NSEventPhase)> events = new List<(nfloat, NSEventPhase, NSEventPhase)>{
				(1,NSEventPhase.Began,NSEventPhase.None),
				(27,NSEventPhase.Changed,NSEventPhase.None),
				(89,NSEventPhase.Changed,NSEventPhase.None),
				(109,NSEventPhase.Changed,NSEventPhase.None),
				(92,NSEventPhase.Changed,NSEventPhase.None),
				(0,NSEventPhase.Ended,NSEventPhase.None),
				(146,NSEventPhase.None,NSEventPhase.Began)
			};
			if(target != null) {
				nfloat sgn = up ? -1 : 1;
				int i = 0;
				// At a 0.01 s interval the seven events take about 70 ms. The tick after the last
				// one stops and clears the timer so a new scroll can start. If no view is under
				// the mouse, no timer starts.
				t = NSTimer.CreateRepeatingScheduledTimer(0.01, timer => {
					if(i >= events.Count) {
						t.Invalidate();
						t = null;
						return;
					}
					var e = events[i];
					// Each delta is scaled by sign and speed: with up true and speed 2, the third
					// entry gives -178.
					target.Send(new ScrollWheelEvent(view,0,sgn * (nfloat)speed * e.Item1) {
						subtype = 1,
						phase = e.Item2,
						momentumPhase = e.Item3,
						locationInWindow = posScreen,
						hasPreciseScrollingDeltas = true
					});
					i++;
				});
			}
		}
		static void Send(this NSView view,ScrollWheelEvent e) {
			view.Window.SendEvent(e);
		}
		public static bool IsSubResponderOf(this NSResponder responder,NSResponder super) {
			// Walks up the NextResponder chain starting with the responder itself, so a responder
			// counts as its own sub-responder; a null responder gives false.
			while(responder!=null) {
				if(responder == super) return true;
				responder = responder.NextResponder;
			}
			return false;
		}
		static bool TryPerformEditCommand(this WebView view,string selector,NSObject sender) {
			NSResponder firstResponder = view.Window?.FirstResponder;
			// Acts only when the window's first responder is the view or lies below it in the
			// responder chain. The command goes to that responder with a blank editing delegate
			// installed, and true is returned whether or not the responder handled it.
			if (firstResponder != null && firstResponder.IsSubResponderOf(view)) {
				using (new EditingDelegateChanger(view,new NSObject())) {
					if (firstResponder.TryToPerformwith(new Selector(selector), view)) {
					}
					return true;
				}
			}
			return false;
		}
		public static bool SelectAll(this WebView view) {return view.TryPerformEditCommand("selectAll:",view);}
		public static bool Cut(this WebView view) {return view.TryPerformEditCommand("cut:",view);}
		public static bool Copy(this WebView view) {return view.TryPerformEditCommand("copy:",view);}
		public static bool Paste(this WebView view) {return view.TryPerformEditCommand("paste:",view);}

		/// <summary>
		/// Unlike the bool overloads, these send the command to the view itself with the caller's
		/// sender and skip the first-responder check.
		/// </summary>
		public static void SelectAll(this WebView view,NSObject sender) { using (new EditingDelegateChanger(view,new NSObject())) { view.TryToPerformwith(new Selector("selectAll:"),sender); } }
		public static void Cut(this WebView view, NSObject sender) { using (new EditingDelegateChanger(view,new NSObject())) { view.TryToPerformwith(new Selector("cut:"),sender); } }
		public static void Copy(this WebView view,NSObject sender) { using(new EditingDelegateChanger(view,new NSObject())) { view.TryToPerformwith(new Selector("copy:"),sender); } }
		public static void Paste(this WebView view,NSObject sender) { using (new EditingDelegateChanger(view,new NSObject())) { view.TryToPerformwith(new Selector("paste:"),sender); } }
	}
}
