namespace Xilium.CefGlue
{
	/// <summary>A colour as the browser takes it: alpha, red, green and blue in one 32-bit ARGB value.</summary>
	public struct CefColor
	{
		readonly uint argb;

		public CefColor(uint argb) { this.argb = argb; }

		public CefColor(byte alpha, byte red, byte green, byte blue)
		{
			argb = ((uint)alpha << 24) | ((uint)red << 16) | ((uint)green << 8) | blue;
		}

		public byte A => (byte)(argb >> 24);

		public byte R => (byte)(argb >> 16);

		public byte G => (byte)(argb >> 8);

		public byte B => (byte)argb;

		public uint ToArgb() => argb;
	}
}
