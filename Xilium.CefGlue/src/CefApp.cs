/*
 * Keeps one application object per process: the constructor stores the new instance in the static
 * Instance property and throws if one is already stored. Subclasses override the protected hooks,
 * and the internal properties expose the handler getters to the rest of the library.
 */
using System.Collections.Concurrent;
using Xilium.CefGlue.Platform.Mac;

namespace Xilium.CefGlue
{
	public abstract class CefApp
	{
		/// <summary>
		/// Set only by the constructor and never cleared in this class, so a second construction
		/// always throws.
		/// </summary>
		internal static CefApp Instance { get; private set; }

		public CefApp()
		{
			if (Instance != null) throw new CefRuntimeException("Only one CefApp instance allowed");

			Instance = this;
		}

		protected virtual void OnBeforeCommandLineProcessing(string processType, CefCommandLine commandLine){}
		protected virtual void OnRegisterCustomSchemes(CefSchemeRegistrar registrar){}
		protected virtual CefResourceBundleHandler GetResourceBundleHandler() { return null; }
		protected virtual CefBrowserProcessHandler GetBrowserProcessHandler() { return null; }
		protected virtual CefRenderProcessHandler GetRenderProcessHandler() { return null; }

		/// <summary>
		/// Each access calls the getter again, so the handler is not cached.
		/// </summary>
		internal CefResourceBundleHandler ResourceBundleHandler { get { return GetResourceBundleHandler(); } }
		internal CefBrowserProcessHandler BrowserProcessHandler { get { return GetBrowserProcessHandler(); } }
		internal CefRenderProcessHandler RenderProcessHandler { get { return GetRenderProcessHandler(); } }
	}
}
