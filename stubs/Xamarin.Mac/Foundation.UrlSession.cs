// Stand-in for macOS Foundation's URL session: the handler sends through the framework's own HTTP
// handler, with the same settings; nothing native.
using System.Net.Http;

namespace Foundation
{
	public class NSUrlSessionConfiguration : NSObject
	{
		NSUrlSessionConfiguration() { }

		/// <summary>A new configuration on every read, as on macOS; its session keeps nothing on disk.</summary>
		public static NSUrlSessionConfiguration EphemeralSessionConfiguration => new NSUrlSessionConfiguration();
	}

	/// <summary>
	/// A message handler over a URL session of the given configuration. Cookies, redirects,
	/// credentials and the certificate check are the framework handler's.
	/// </summary>
	public class NSUrlSessionHandler : HttpClientHandler
	{
		public NSUrlSessionHandler(NSUrlSessionConfiguration configuration) { Configuration = configuration; }

		public NSUrlSessionConfiguration Configuration { get; }
	}
}
