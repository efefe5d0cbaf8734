/*
 * Wraps a stream and, after each read, reports how far through it the position is as a whole
 * percentage, skipping reports that repeat the last value.
 */
using System;
using System.IO;

namespace StreamExtensions
{
    public class ProgressStream : StreamDecorator
    {
        private readonly IProgress<int> _progress;
        private int _lastProgress = -1;

        public ProgressStream(Stream stream, IProgress<int> progress) : base(stream)
        {
            _progress = progress;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            var bytesRead = base.Read(buffer, offset, count);
            // Needs a seekable stream; an empty one counts as fully read.
            var progress = Length == 0 ? 100 : (Position * 100) / Length;
            // Uses integer division, so position 50 of 200 gives 25; the -1 starting value forces
            // a first report.
            if (progress != _lastProgress && _progress != null)
            {
                _lastProgress = (int) progress;
                _progress.Report(_lastProgress);
            }

            return bytesRead;
        }
    }
}
