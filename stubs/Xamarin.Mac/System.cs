// Stand-in for the macOS framework's native float type: a plain double, nothing native.
namespace System
{
	/// <summary>Pointer-sized float of the macOS API; here always a double.</summary>
	public readonly struct nfloat : IEquatable<nfloat>
	{
		readonly double v;
		public nfloat(double value) { v = value; }

		public static implicit operator nfloat(int value) => new nfloat(value);
		public static implicit operator nfloat(long value) => new nfloat(value);
		public static implicit operator nfloat(float value) => new nfloat(value);
		public static explicit operator nfloat(double value) => new nfloat(value);
		public static implicit operator double(nfloat value) => value.v;

		public static nfloat operator +(nfloat a, nfloat b) => new nfloat(a.v + b.v);
		public static nfloat operator -(nfloat a, nfloat b) => new nfloat(a.v - b.v);
		public static nfloat operator *(nfloat a, nfloat b) => new nfloat(a.v * b.v);
		public static nfloat operator /(nfloat a, nfloat b) => new nfloat(a.v / b.v);
		public static nfloat operator -(nfloat a) => new nfloat(-a.v);
		public static bool operator ==(nfloat a, nfloat b) => a.v == b.v;
		public static bool operator !=(nfloat a, nfloat b) => a.v != b.v;

		public bool Equals(nfloat other) => v.Equals(other.v);
		public override bool Equals(object obj) => obj is nfloat n && Equals(n);
		public override int GetHashCode() => v.GetHashCode();
		public override string ToString() => v.ToString();
	}
}
