/*
 * Routes compression requests to a handler chosen by CompressParam.CompressType.
 * CompressionsAbility looks up that handler and delegates to it; the Zlib handler only
 * decompresses, and the Snappy handler does both. Flow supplies the source bytes plus a start
 * index and a count.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Zlib;
using Newtonsoft.Json;
using Privotec.Core.Interfaces;
using Privotec.Util;
using Snappy;

namespace UIPrefabApp
{
    class CompressionsAbility : ICompressor
    {

        /// <summary>
        /// There is one handler per type, and a type with no entry makes Run throw
        /// ArgumentOutOfRangeException carrying the type name.
        /// </summary>
        readonly Dictionary<CompressType, ICompressor> _compressors = new Dictionary<CompressType, ICompressor>
        {
            [CompressType.Zlib] = new ApplicationZlibAbility(),
            [CompressType.Snappy] = new ApplicationSnappyAbility()
        };

        public byte[] Run(CompressParam param)
        {
            if (_compressors.TryGetValue(param.CompressType, out ICompressor compressor))
            {
                return compressor.Run(param);
            }
            else
            {
                throw new ArgumentOutOfRangeException(param.CompressType.ToString());
            }
        }
    }

    class ApplicationZlibAbility : ICompressor
    {
        /// <summary>
        /// Inflates count bytes of sourceByte starting at index through a ZOutputStream into a
        /// MemoryStream, then copies the whole stream into a new array; an empty result raises
        /// ZStreamException.
        /// </summary>
        static byte[] DecompressZipBytes(byte[] sourceByte, int index, int count)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (ZOutputStream outZStream = new ZOutputStream(ms))
                {
                    outZStream.Write(sourceByte, index, count);
                    // The inflater is finished before the stream is read back, so all of its
                    // buffered output is in the result.
                    outZStream.finish();
                    ms.Position = 0;
                    byte[] decomByte = new byte[ms.Length];
                    var length = ms.Read(decomByte, 0, decomByte.Length);
                    if (length <= 0)
                    {
                        throw new ZStreamException("DecompressZipBytes");
                    }
                    return decomByte;
                }
            }
        }

        public byte[] Run(CompressParam param)
        {
            if (param.Action == CompressAction.Decompress)
            {
                return DecompressZipBytes(param.Flow.SourceBytes, param.Flow.StartIndex, param.Flow.Count);
            }
            // Compress requests reach this line and throw, so this handler is decompress-only.
            throw new NotImplementedException(param.CompressType.ToString());
        }
    }

    class ApplicationSnappyAbility : ICompressor
    {
        public byte[] Run(CompressParam param)
        {
            if (param.Action == CompressAction.Compress)
            {
                // Compress passes the whole SourceBytes array, while StartIndex and Count are read
                // only on the decompress path.
                return Snappy.Snappy.Compress(param.Flow.SourceBytes);
            }
            else if (param.Action == CompressAction.Decompress)
            {
                return _publicSnappyDecompressor.Decompress(param.Flow.SourceBytes, param.Flow.StartIndex, param.Flow.Count);
            }
            // Any other action yields null rather than an exception.
            return null;
        }

        /// <summary>
        /// One decompressor instance serves every decompress call on this handler.
        /// </summary>
        readonly SnappyDecompressor _publicSnappyDecompressor = new SnappyDecompressor();
    }
}
