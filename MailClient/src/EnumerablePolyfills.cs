using System.Collections.Generic;

namespace System.Linq
{
    /// <summary>
    /// Enumerable.MaxBy, which .NET Framework 4.8 lacks: the element with the largest key (the first
    /// of those with it); the type's default for an empty sequence.
    /// </summary>
    internal static class EnumerablePolyfills
    {
        public static TSource MaxBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            var comparer = Comparer<TKey>.Default;
            using (var e = source.GetEnumerator())
            {
                if (!e.MoveNext())
                    return default;
                TSource best = e.Current;
                TKey bestKey = keySelector(best);
                while (e.MoveNext())
                {
                    TKey key = keySelector(e.Current);
                    if (comparer.Compare(key, bestKey) > 0)
                    {
                        best = e.Current;
                        bestKey = key;
                    }
                }
                return best;
            }
        }
    }
}
