namespace System.Numerics
{
    /// <summary>
    /// BitOperations of newer .NET, which .NET Framework 4.8 lacks (a referenced assembly has only
    /// an internal one).
    /// </summary>
    internal static class BitOperations
    {
        /// <summary>The number of bits set.</summary>
        public static int PopCount(uint value)
        {
            int count = 0;
            for (; value != 0; value &= value - 1)
                count++;
            return count;
        }
    }
}
