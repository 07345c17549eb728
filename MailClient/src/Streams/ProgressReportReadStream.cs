/*
 * Wraps a readable stream and calls a callback with the byte count of each successful read, for
 * example to drive a progress bar. The wrapper is read-only and cannot seek: Length and the
 * Position getter are passed through to the inner stream, and writing, seeking and setting the
 * length throw.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace MailClient.Streams
{
    /// <summary>Reads another stream and tells the number of bytes of each read.</summary>
    public class ProgressReportReadStream : Stream
    {
        private readonly Stream inner;
        private readonly Action<int> bytesRead;

        public ProgressReportReadStream(Stream inner, Action<int> bytesRead)
        {
            this.inner = inner;
            this.bytesRead = bytesRead;
        }

        public override bool CanRead => true;

        public override bool CanSeek => false;

        public override bool CanWrite => false;

        public override long Length => inner.Length;

        public override long Position
        {
            get => inner.Position;
            set => throw new NotSupportedException();
        }

        /// <summary>
        /// End of stream returns 0 and gives no callback. For example, reading 10000 bytes with a
        /// 4096-byte buffer reports 4096, then 4096, then 1808.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            int read = inner.Read(buffer, offset, count);
            if (read > 0)
                bytesRead(read);
            return read;
        }

        public override async Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
        {
            // ConfigureAwait(false) means the callback after an await may run on a thread-pool
            // thread instead of the caller's context.
            int read = await inner.ReadAsync(buffer, offset, count, cancellationToken).ConfigureAwait(false);
            if (read > 0)
                bytesRead(read);
            return read;
        }

        /// <summary>
        /// Nothing is ever written, so there is nothing to flush.
        /// </summary>
        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

        public override void SetLength(long value) => throw new NotSupportedException();

        public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();
    }
}
