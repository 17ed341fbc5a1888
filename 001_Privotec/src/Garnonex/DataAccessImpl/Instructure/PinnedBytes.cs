/*
 * Encodes a string and pins the resulting bytes so native code can read them through a fixed
 * pointer until Dispose frees the handle. With isWithTerminator, the buffer is oversized and left
 * zero-filled past the encoded text, so the text ends in a zero byte. For example, "abc" in UTF-8
 * gets GetMaxByteCount(3) = 12 plus 1, which is 13 bytes. Bytes 3 to 12 are zero.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Garnonex.DataAccessImpl.Instructure
{
    public class PinnedBytes : IDisposable
    {
        private string _sourceString { get; set; }
        private byte[] _bytes { get; set; }
        private GCHandle _handler { get; set; } // 固定住从堆栈申请的内存对象
        private bool _disposed;
        public PinnedBytes(string sourceString, Encoding codeding, bool isWithTerminator = false)
        {
            _sourceString = sourceString;
            // A null or empty string is not encoded or pinned, and its pointer is IntPtr.Zero.
            if (!string.IsNullOrEmpty(sourceString))
            {
                if (isWithTerminator)
                {
                    var maxByteCount = codeding.GetMaxByteCount(sourceString.Length);
                    _bytes = new byte[maxByteCount + 1];
                    codeding.GetBytes(sourceString, 0, sourceString.Length, _bytes, 0);
                }
                else
                {
                    _bytes = codeding.GetBytes(_sourceString);
                }
                _handler = GCHandle.Alloc(_bytes, GCHandleType.Pinned);
            }
        }
        public IntPtr GetSourcePtr(int index)
        {
            // The index is a byte offset into the pinned buffer.
            if (string.IsNullOrEmpty(_sourceString))
            {
                return IntPtr.Zero;
            }
            return Marshal.UnsafeAddrOfPinnedArrayElement(_bytes, index);
        }

        /// <summary>
        /// Gives the buffer length, including padding. The "abc" terminator case returns 13, not 3.
        /// </summary>
        public int GetBytesCount()
        {
            if (_bytes != null)
            {
                return _bytes.Length;
            }
            return 0;
        }

        /// <summary>
        /// Calling this more than once is harmless. IsAllocated is false when nothing was pinned.
        /// </summary>
        public void Dispose()
        {
            if (!_disposed)
            {
                if (_handler.IsAllocated)
                    _handler.Free();
                _disposed = true;
            }
        }
    }
}
