using System;

namespace Xilium.CefGlue
{
	/// <summary>A named message between the browser and renderer processes.</summary>
	public sealed class CefProcessMessage : IDisposable
	{
		CefProcessMessage(string name) { Name = name; }

		public static CefProcessMessage Create(string name)
		{
			if (string.IsNullOrEmpty(name)) throw new ArgumentException("A process message needs a name.", nameof(name));
			return new CefProcessMessage(name);
		}

		public string Name { get; }

		/// <summary>What the message carries.</summary>
		public CefListValue Arguments { get; } = new CefListValue();

		/// <summary>Lets go of this reference to the message.</summary>
		public void Dispose() { }
	}
}
