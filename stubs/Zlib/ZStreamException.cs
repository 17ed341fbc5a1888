// Stub: stands in for ZStreamException of the outside zlib port (namespace `Zlib`), which no
// NuGet registry serves. Written from its callers: 002 UIPrefabApp/CompressionsAbility.cs throws
// it with a message, and ZOutputStream here throws it for data that does not inflate.
using System.IO;

namespace Zlib
{
    /// <summary>
    /// A zlib stream failed (data that does not inflate, or an empty result).
    /// </summary>
    public class ZStreamException : IOException
    {
        public ZStreamException(string message)
            : base(message)
        {
        }
    }
}
