// Stub: stands in for SnappyDecompressor of the outside snappy package (namespace `Snappy`),
// which no NuGet registry serves. Written from its caller (002 UIPrefabApp/CompressionsAbility.cs);
// the decompressing hands on to the served NuGet package Snappier (raw snappy block format).
using System;

namespace Snappy
{
    /// <summary>
    /// Decompresses snappy data held in part of a byte array.
    /// </summary>
    public class SnappyDecompressor
    {
        /// <summary>
        /// Decompresses count bytes of snappy data from compressed at offset. Data that is not
        /// snappy throws InvalidDataException.
        /// </summary>
        public byte[] Decompress(byte[] compressed, int offset, int count)
        {
            ArgumentNullException.ThrowIfNull(compressed);
            return global::Snappier.Snappy.DecompressToArray(new ReadOnlySpan<byte>(compressed, offset, count));
        }
    }
}
