namespace System
{
    /// <summary>The Math.Clamp of newer .NET, which .NET Framework 4.8 lacks.</summary>
    internal static class MathPolyfills
    {
        extension(Math)
        {
            public static long Clamp(long value, long min, long max)
            {
                return value < min ? min : value > max ? max : value;
            }
        }
    }
}
