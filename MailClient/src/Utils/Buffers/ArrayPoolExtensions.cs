/*
 * Wraps an ArrayPool rental in a disposable, so a using block returns the array to the pool it
 * came from.
 */
using System;
using System.Buffers;

namespace MailClient.Utils.Buffers
{
    public static class ArrayPoolExtensions
    {
        /// <summary>Rents an array of at least minimumLength from the pool; disposing the result returns it.</summary>
        public static IDisposable Rent<T>(this ArrayPool<T> pool, int minimumLength, out T[] array)
        {
            // The pool may hand back a longer array than asked for, so callers must rely on
            // minimumLength, not array.Length.
            array = pool.Rent(minimumLength);
            return new Lease<T>(pool, array);
        }

        internal sealed class Lease<T> : IDisposable
        {
            private readonly ArrayPool<T> pool;
            private T[] array;

            public Lease(ArrayPool<T> pool, T[] array)
            {
                this.pool = pool;
                this.array = array;
            }

            public void Dispose()
            {
                if (array != null)
                    pool.Return(array);
                // Clearing the field makes a second Dispose do nothing, so the array is never
                // returned twice.
                array = null;
            }
        }
    }
}
