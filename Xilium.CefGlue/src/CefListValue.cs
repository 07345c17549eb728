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

		public bool SetInt(int index, int value)
		{
			while (values.Count <= index) values.Add(null);
			values[index] = value;
			return true;
		}

		/// <summary>The integer at the index; 0 past the end or for another kind of value.</summary>
		public int GetInt(int index) => index >= 0 && index < values.Count && values[index] is int value ? value : 0;

		public bool SetList(int index, CefListValue value)
		{
			while (values.Count <= index) values.Add(null);
			values[index] = value;
			return true;
		}

		/// <summary>The list at the index; null past the end or for another kind of value.</summary>
		public CefListValue GetList(int index) => index >= 0 && index < values.Count ? values[index] as CefListValue : null;

		/// <summary>The number of values.</summary>
		public int Count => values.Count;

		public bool SetBool(int index, bool value)
		{
			while (values.Count <= index) values.Add(null);
			values[index] = value;
			return true;
		}

		/// <summary>The boolean at the index; false past the end or for another kind of value.</summary>
		public bool GetBool(int index) => index >= 0 && index < values.Count && values[index] is bool value && value;

		public bool SetDouble(int index, double value)
		{
			while (values.Count <= index) values.Add(null);
			values[index] = value;
			return true;
		}

		/// <summary>The number at the index (an integer too); 0 past the end or for another kind of value.</summary>
		public double GetDouble(int index) => index >= 0 && index < values.Count ? values[index] is double d ? d : values[index] is int i ? i : 0 : 0;

		public bool SetDictionary(int index, CefDictionaryValue value)
		{
			while (values.Count <= index) values.Add(null);
			values[index] = value;
			return true;
		}

		/// <summary>The dictionary at the index; null past the end or for another kind of value.</summary>
		public CefDictionaryValue GetDictionary(int index) => index >= 0 && index < values.Count ? values[index] as CefDictionaryValue : null;

		/// <summary>Lets go of this reference to the list; its values stay with the message.</summary>
		public void Dispose() { }
	}
}
