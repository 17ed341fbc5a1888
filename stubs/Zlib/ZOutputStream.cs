// Stub: stands in for ZOutputStream of the outside zlib port (namespace `Zlib`), which no NuGet
// registry serves. Written from its one caller (002 UIPrefabApp/CompressionsAbility.cs), which
// uses it to inflate: bytes written to it are zlib data, and the inflated bytes go to the target
// stream at once. The inflating itself hands on to System.IO.Compression.ZLibStream.
using System;
using System.IO;
using System.IO.Compression;

namespace Zlib
{
    /// <summary>
    /// Inflates the zlib data written to it into the target stream. Output is written to the
    /// target during each Write, as far as the data written so far allows, so the target can be
    /// read before this stream is disposed. The target is left open on Dispose.
    /// </summary>
    public sealed class ZOutputStream : IDisposable
    {
        private readonly Stream _target;
        private readonly FeedStream _feed = new FeedStream();
        private readonly ZLibStream _inflater;
        private readonly byte[] _chunk = new byte[81920];

        public ZOutputStream(Stream target)
        {
            _target = target ?? throw new ArgumentNullException(nameof(target));
            _inflater = new ZLibStream(_feed, CompressionMode.Decompress);
        }

        /// <summary>
        /// Takes count bytes of zlib data from buffer at offset and writes what they inflate to the
        /// target.
        /// Data that is not zlib (a bad header, a broken block) throws ZStreamException.
        /// </summary>
        public void Write(byte[] buffer, int offset, int count)
        {
            _feed.Add(buffer, offset, count);
            try
            {
                int read;
                while ((read = _inflater.Read(_chunk, 0, _chunk.Length)) > 0)
                {
                    _target.Write(_chunk, 0, read);
                }
            }
            catch (InvalidDataException e)
            {
                throw new ZStreamException("inflating: " + e.Message);
            }
        }

        /// <summary>
        /// Writes to the target whatever the data written so far still inflates to.
        /// </summary>
        public void finish()
        {
            Write(Array.Empty<byte>(), 0, 0);
        }

        public void Dispose()
        {
            _inflater.Dispose();
        }

        /// <summary>
        /// The read side that ZLibStream pulls from: it hands out the bytes added so far and
        /// reports 0 when they are used up, so the inflater waits for the next Write.
        /// </summary>
        private sealed class FeedStream : Stream
        {
            private byte[] _pending = Array.Empty<byte>();
            private int _start;
            private int _end;

            public void Add(byte[] buffer, int offset, int count)
            {
                int left = _end - _start;
                if (_pending.Length - _end < count)
                {
                    byte[] grown = _pending.Length - left >= count ? _pending : new byte[Math.Max(left + count, _pending.Length * 2)];
                    Buffer.BlockCopy(_pending, _start, grown, 0, left);
                    _pending = grown;
                    _start = 0;
                    _end = left;
                }
                Buffer.BlockCopy(buffer, offset, _pending, _end, count);
                _end += count;
            }

            public override int Read(byte[] buffer, int offset, int count)
            {
                int n = Math.Min(count, _end - _start);
                Buffer.BlockCopy(_pending, _start, buffer, offset, n);
                _start += n;
                return n;
            }

            public override bool CanRead => true;
            public override bool CanSeek => false;
            public override bool CanWrite => false;
            public override long Length => throw new NotSupportedException();
            public override long Position
            {
                get => throw new NotSupportedException();
                set => throw new NotSupportedException();
            }
            public override void Flush()
            {
            }
            public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
            public override void SetLength(long value) => throw new NotSupportedException();
            public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();
        }
    }
}
