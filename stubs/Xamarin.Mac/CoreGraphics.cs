// Stand-in for macOS CoreGraphics: plain geometry values, nothing is drawn.
using System;

namespace CoreGraphics
{
	public struct CGPoint
	{
		public nfloat X, Y;
		public CGPoint(double x, double y) { X = (nfloat)x; Y = (nfloat)y; }
		public override string ToString() => "{" + X + ", " + Y + "}";
	}

	/// <summary>Origin (X, Y) and size; Contains includes the lower edges and excludes the upper ones.</summary>
	public struct CGRect
	{
		public nfloat X, Y, Width, Height;
		public CGRect(double x, double y, double width, double height)
		{
			X = (nfloat)x; Y = (nfloat)y; Width = (nfloat)width; Height = (nfloat)height;
		}
		public CGPoint Location => new CGPoint(X, Y);
		public bool Contains(CGPoint p) => p.X >= X && p.Y >= Y && p.X < X + Width && p.Y < Y + Height;
		public override string ToString() => "{" + X + ", " + Y + ", " + Width + ", " + Height + "}";
	}
}
