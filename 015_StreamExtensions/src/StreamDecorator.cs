/*
 * Reads, writes, seeks, length and position all act on one inner stream given at construction.
 * Position therefore lives only in that inner stream and moves for anyone else who holds it. The
 * decorator owns the inner stream and closes it when it is disposed itself.
 */
using System.IO;

namespace StreamExtensions
{
    /// <summary>
    /// A stream that wraps another and passes every member on to it; derived streams override
    /// only what they change.
    /// </summary>
    public abstract class StreamDecorator : Stream
    {
        private readonly Stream _stream;

        protected StreamDecorator(Stream stream)
        {
            _stream = stream;
        }

        public override bool CanRead => _stream.CanRead;

        public override bool CanSeek => _stream.CanSeek;

        public override bool CanWrite => _stream.CanWrite;

        public override long Length => _stream.Length;

        public override long Position
        {
            get => _stream.Position;
            set => _stream.Position = value;
        }

        public override void Flush() => _stream.Flush();

        public override int Read(byte[] buffer, int offset, int count) => _stream.Read(buffer, offset, count);

        public override long Seek(long offset, SeekOrigin origin) => _stream.Seek(offset, origin);

        public override void SetLength(long value) => _stream.SetLength(value);

        public override void Write(byte[] buffer, int offset, int count) => _stream.Write(buffer, offset, count);

        protected override void Dispose(bool disposing)
        {
            // Only an explicit Dispose (disposing true) closes the inner stream. A finalizer call
            // leaves it alone, since that stream may already have been finalized.
            if (disposing)
                _stream.Dispose();
            base.Dispose(disposing);
        }
    }
}
