/*
 * Tests that CefWebView hands each drag callback to its DragDropDelegate and refuses a drop when
 * the delegate throws. It also tests that, with no delegate set, the drop is left to WebView's own
 * handling. Finally it tests that EditingDelegateChanger puts the previous editing delegate back
 * when it is disposed.
 */
using System;
using AppKit;
using Foundation;
using Xilium.CefGlue;
using Xunit;

namespace MailClient.Tests
{
    public class CefWebViewTests
    {
        /// <summary>
        /// Appends each callback's name to Calls so their order can be checked. Entered and updated
        /// return different operations, which shows that the view passes on the delegate's own
        /// result.
        /// </summary>
        private class RecordingDelegate : IDragDropDelegate
        {
            public string Calls = "";
            /// <summary>
            /// When this is set, PerformDragOperation throws after it has recorded the call.
            /// </summary>
            public bool Throw;
            public bool PrepareForDragOperation(CefWebView view, INSDraggingInfo info) { Calls += "prepare "; return true; }
            public bool PerformDragOperation(CefWebView view, INSDraggingInfo info)
            {
                Calls += "perform ";
                if (Throw) throw new InvalidOperationException();
                return true;
            }
            public NSDragOperation DraggingEntered(CefWebView view, INSDraggingInfo info) { Calls += "entered "; return NSDragOperation.Copy; }
            public NSDragOperation DraggingUpdated(CefWebView view, INSDraggingInfo info) { Calls += "updated "; return NSDragOperation.Move; }
            public void DraggingExited(CefWebView view, INSDraggingInfo info) => Calls += "exited ";
            public void DraggingEnded(CefWebView view, INSDraggingInfo info) => Calls += "ended ";
        }

        [Fact]
        public void DragCallbacksGoToTheDelegateAndAThrowingDelegateRefusesTheDrop()
        {
            var view = new CefWebView();
            var dlg = new RecordingDelegate();
            view.DragDropDelegate = dlg;
            var info = new NSDraggingInfo("text");

            Assert.Equal(NSDragOperation.Copy, view.DraggingEntered(info));
            Assert.Equal(NSDragOperation.Move, view.DraggingUpdated(info));
            Assert.True(view.PrepareForDragOperation(info));
            Assert.True(view.PerformDragOperation(info));
            view.DraggingExited(info);
            view.DraggingEnded(info);
            Assert.Equal("entered updated prepare perform exited ended ", dlg.Calls);

            dlg.Throw = true;
            // The exception does not reach the caller; the view answers false and refuses the
            // drop.
            Assert.False(view.PerformDragOperation(info));
        }

        [Fact]
        public void DefaultDelegateLeavesTheDropToTheWebViewItself()
        {
            var view = new CefWebView();
            var info = new NSDraggingInfo("text");
            // With no delegate set, a read-only view refuses the text drop and an editable view
            // accepts it.
            Assert.False(view.PerformDragOperation(info));
            view.Editable = true;
            Assert.True(view.PerformDragOperation(info));
        }

        [Fact]
        public void EditingDelegateChangerRestoresThePreviousDelegate()
        {
            var view = new CefWebView();
            var previous = new NSObject();
            var temporary = new NSObject();
            view.SetEditingDelegate(previous);

            // The changer puts temporary in place for the using block and restores previous when
            // it is disposed.
            using (new EditingDelegateChanger(view, temporary))
                Assert.Same(temporary, view.EditingDelegate);

            Assert.Same(previous, view.EditingDelegate);
        }
    }
}
