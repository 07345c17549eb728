using System;
using System.Collections.Generic;

namespace Xilium.CefGlue
{
	/// <summary>A list of values, as the arguments of a process message.</summary>
	public sealed class CefListValue : IDisposable
	{
		readonly List<object> values = new List<object>();

		/// <summary>Sets the value at the index, the list growing to it; true once set.</summary>
		public bool SetString(int index, string value)
		{
			while (values.Count <= index) values.Add(null);
			values[index] = value;
			return true;
		}

		/// <summary>The string at the index; null past the end or for another kind of value.</summary>
		public string GetString(int index) => index >= 0 && index < values.Count ? values[index] as string : null;

		/// <summary>Lets go of this reference to the list; its values stay with the message.</summary>
		public void Dispose() { }
	}
}
