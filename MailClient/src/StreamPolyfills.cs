using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace System.IO
{
    /// <summary>
    /// The Stream reads and writes over Memory and the Path members over spans of newer .NET,
    /// which .NET Framework 4.8 lacks.
    /// </summary>
    internal static class StreamPolyfills
    {
        public static Task<int> ReadAsync(this Stream stream, Memory<byte> buffer, CancellationToken cancellationToken)
        {
            if (MemoryMarshal.TryGetArray((ReadOnlyMemory<byte>)buffer, out ArraySegment<byte> segment))
                return stream.ReadAsync(segment.Array, segment.Offset, segment.Count, cancellationToken);

            byte[] copy = new byte[buffer.Length];
            return stream.ReadAsync(copy, 0, copy.Length, cancellationToken).ContinueWith(t =>
            {
                copy.AsSpan(0, t.Result).CopyTo(buffer.Span);
                return t.Result;
            }, cancellationToken, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default);
        }

        public static Task WriteAsync(this Stream stream, ReadOnlyMemory<byte> buffer, CancellationToken cancellationToken)
        {
            if (MemoryMarshal.TryGetArray(buffer, out ArraySegment<byte> segment))
                return stream.WriteAsync(segment.Array, segment.Offset, segment.Count, cancellationToken);

            byte[] copy = buffer.ToArray();
            return stream.WriteAsync(copy, 0, copy.Length, cancellationToken);
        }

        extension(Path)
        {
            /// <summary>The extension of the path, with its dot; empty without one.</summary>
            public static ReadOnlySpan<char> GetExtension(ReadOnlySpan<char> path)
            {
                return Path.GetExtension(path.ToString()).AsSpan();
            }
        }
    }
}
