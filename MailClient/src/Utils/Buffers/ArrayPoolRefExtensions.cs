using System;
using System.Buffers;

namespace MailClient.Utils.Buffers
{
    /// <summary>Renting into a variable the caller already holds (ref), beside ArrayPoolExtensions' out form.</summary>
    public static class ArrayPoolRefExtensions
    {
        /// <summary>Rents an array of at least minimumLength from the pool into array; disposing the result returns it.</summary>
        public static IDisposable Rent<T>(this ArrayPool<T> pool, int minimumLength, ref T[] array)
        {
            array = pool.Rent(minimumLength);
            return new ArrayPoolExtensions.Lease<T>(pool, array);
        }
    }
}
