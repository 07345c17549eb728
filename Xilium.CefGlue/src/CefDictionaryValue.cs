using System;
using System.Collections.Generic;

namespace Xilium.CefGlue
{
	/// <summary>Values by key, as a page's object handed in a process message (e.g. a rectangle: left, top, width, height).</summary>
	public sealed class CefDictionaryValue : IDisposable
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static CefDictionaryValue Create() => new CefDictionaryValue();

		public bool HasKey(string key) => values.ContainsKey(key);

		public bool SetString(string key, string value) { values[key] = value; return true; }

		/// <summary>The string of the key; null for none or another kind of value.</summary>
		public string GetString(string key) => values.TryGetValue(key, out var value) ? value as string : null;

		public bool SetDouble(string key, double value) { values[key] = value; return true; }

		/// <summary>The number of the key (an integer too); 0 for none or another kind of value.</summary>
		public double GetDouble(string key) => values.TryGetValue(key, out var value) ? value is double d ? d : value is int i ? i : 0 : 0;

		/// <summary>Lets go of this reference; its values stay with the message.</summary>
		public void Dispose() { }
	}
}
