// Stand-in for macOS WebKit: keeps the page as text and state only; renders nothing and runs no
// script. Its Objective-C actions are [Export]-ed so that messages sent through ObjCRuntime reach them.
using System;
using System.Collections.Generic;
using AppKit;
using Foundation;

namespace WebKit
{
	/// <summary>
	/// A web view whose page is its main frame's Html text. The edit actions work on that text and
	/// a selection inside it, through NSPasteboard.GeneralPasteboard; they change it only while
	/// Editable. Drops are accepted only while Editable.
	/// </summary>
	public class WebView : NSView
	{
		readonly List<string> visitedLinks = new List<string>();
		int selectionStart, selectionLength;

		public WebView()
		{
			Preferences = new WebPreferences();
			MainFrame = new WebFrame(this);
			AddSubview(MainFrame.FrameView);
		}

		public WebPreferences Preferences { get; set; }
		public WebFrame MainFrame { get; }
		public virtual bool Editable { get; set; }
		public virtual bool MaintainsInactiveSelection => false;

		public NSObject EditingDelegate { get; [Export("setEditingDelegate:")] set; }

		/// <summary>True while the main frame has a request that has not finished (the stand-in fetches nothing).</summary>
		public bool IsLoading => MainFrame.PendingRequest != null;

		/// <summary>Every link added with addVisitedLinks:, in order.</summary>
		public string[] VisitedLinks { get { lock (visitedLinks) return visitedLinks.ToArray(); } }

		/// <summary>The drag session over this view, from draggingEntered: until it exits, ends or drops.</summary>
		public INSDraggingInfo DraggingInfo { get; private set; }

		/// <summary>A call of a page function that measures an element (get...Position).</summary>
		static readonly System.Text.RegularExpressions.Regex measuringCall = new System.Text.RegularExpressions.Regex(@"\bget\w*Position\s*\(");

		/// <summary>
		/// The stand-in has no script engine: a script gives "", as one that gives nothing. It lays
		/// nothing out either: the JSON of a page function's measure of an element (get...Position) is
		/// an empty rectangle at the page's origin, [top, left, width, height], as the page's function
		/// gives for an element it doesn't find.
		/// </summary>
		public string StringByEvaluatingJavaScriptFromString(string script) => script.StartsWith("JSON.stringify(") && measuringCall.IsMatch(script) ? "[0,0,0,0]" : "";

		/// <summary>Losing first responder drops the selection unless MaintainsInactiveSelection.</summary>
		public override bool ResignFirstResponder()
		{
			if (!MaintainsInactiveSelection) selectionLength = 0;
			return base.ResignFirstResponder();
		}

		internal void ResetSelection() { selectionStart = selectionLength = 0; }

		void ReplaceSelection(string text)
		{
			var html = MainFrame.Html;
			selectionStart = Math.Min(selectionStart, html.Length);
			selectionLength = Math.Min(selectionLength, html.Length - selectionStart);
			MainFrame.Html = html.Remove(selectionStart, selectionLength).Insert(selectionStart, text);
			selectionStart += text.Length;
			selectionLength = 0;
		}

		string SelectedText()
		{
			var html = MainFrame.Html;
			var start = Math.Min(selectionStart, html.Length);
			return html.Substring(start, Math.Min(selectionLength, html.Length - start));
		}

		[Export("stopLoading:")]
		void StopLoadingAction(NSObject sender) => MainFrame.PendingRequest = null;

		[Export("addVisitedLinks:")]
		void AddVisitedLinksAction(NSArray visitedUrls)
		{
			for (nuint i = 0; i < visitedUrls.Count; i++) {
				var link = visitedUrls.GetItem<NSObject>(i)?.ToString();
				if (link != null) lock (visitedLinks) visitedLinks.Add(link);
			}
		}

		[Export("selectAll:")]
		void SelectAllAction(NSObject sender) { selectionStart = 0; selectionLength = MainFrame.Html.Length; }

		[Export("copy:")]
		void CopyAction(NSObject sender)
		{
			var text = SelectedText();
			if (text.Length > 0) NSPasteboard.GeneralPasteboard.SetStringForType(text, NSPasteboard.NSPasteboardTypeString);
		}

		[Export("cut:")]
		void CutAction(NSObject sender)
		{
			if (!Editable || SelectedText().Length == 0) return;
			CopyAction(sender);
			ReplaceSelection("");
		}

		[Export("paste:")]
		void PasteAction(NSObject sender)
		{
			var text = NSPasteboard.GeneralPasteboard.GetStringForType(NSPasteboard.NSPasteboardTypeString);
			if (Editable && text != null) ReplaceSelection(text);
		}

		[Export("draggingEntered:")]
		NSDragOperation DraggingEnteredAction(INSDraggingInfo sender)
		{
			DraggingInfo = sender;
			return Editable ? NSDragOperation.Copy : NSDragOperation.None;
		}

		[Export("draggingUpdated:")]
		NSDragOperation DraggingUpdatedAction(INSDraggingInfo sender)
		{
			DraggingInfo = sender;
			return Editable ? NSDragOperation.Copy : NSDragOperation.None;
		}

		[Export("draggingExited:")]
		void DraggingExitedAction(INSDraggingInfo sender) => DraggingInfo = null;

		[Export("draggingEnded:")]
		void DraggingEndedAction(INSDraggingInfo sender) => DraggingInfo = null;

		[Export("prepareForDragOperation:")]
		bool PrepareForDragOperationAction(INSDraggingInfo sender) => Editable;

		/// <summary>Inserts the dragged text at the selection; refused unless Editable.</summary>
		[Export("performDragOperation:")]
		bool PerformDragOperationAction(INSDraggingInfo sender)
		{
			if (!Editable) return false;
			var text = (sender as NSDraggingInfo)?.Text;
			if (text != null) ReplaceSelection(text);
			DraggingInfo = null;
			return true;
		}
	}

	public class WebPreferences : NSObject
	{
		/// <summary>WebKit's editable-link behaviour value (0..4), as last set by setEditableLinkBehavior:.</summary>
		public int EditableLinkBehavior { get; [Export("setEditableLinkBehavior:")] set; }
	}

	/// <summary>A frame: its view (holding a scroll view for the document) and its page text.</summary>
	public class WebFrame : NSObject
	{
		readonly WebView webView;

		internal WebFrame(WebView webView)
		{
			this.webView = webView;
			FrameView = new WebFrameView();
			FrameView.AddSubview(new NSScrollView());
		}

		public WebFrameView FrameView { get; }

		/// <summary>The page's text, as loaded and then edited.</summary>
		public string Html { get; internal set; } = "";

		internal NSUrlRequest PendingRequest { get; set; }

		/// <summary>
		/// Loads at once: the text becomes the page and any pending request is dropped. baseUrl
		/// would resolve relative links, which the stand-in never follows.
		/// </summary>
		public void LoadHtmlString(string htmlString, NSUrl baseUrl)
		{
			PendingRequest = null;
			Html = htmlString ?? "";
			webView.ResetSelection();
		}

		/// <summary>There is no network here: the request stays pending until stopLoading:.</summary>
		public void LoadRequest(NSUrlRequest request) => PendingRequest = request ?? throw new ArgumentNullException(nameof(request));
	}

	public class WebFrameView : NSView { }

	public class WebFrameEventArgs : EventArgs
	{
		public WebFrameEventArgs(WebFrame forFrame) { ForFrame = forFrame; }
		public WebFrame ForFrame { get; }
	}

	public class WebResourceCompletedEventArgs : EventArgs { }

	public class WebNewWindowPolicyEventArgs : EventArgs
	{
		public WebNewWindowPolicyEventArgs(NSUrlRequest request, string newFrameName)
		{
			Request = request; NewFrameName = newFrameName;
		}
		public NSUrlRequest Request { get; }
		public string NewFrameName { get; }
	}
}
