// Stub: stands in for the static class Snappy.Snappy of the outside snappy package (namespace
// `Snappy`), which no NuGet registry serves. Written from its caller (002
// UIPrefabApp/CompressionsAbility.cs); the compressing hands on to the served NuGet package
// Snappier (raw snappy block format).
namespace Snappy
{
    /// <summary>
    /// Snappy compression of a whole byte array.
    /// </summary>
    public static class Snappy
    {
        public static byte[] Compress(byte[] uncompressed)
        {
            System.ArgumentNullException.ThrowIfNull(uncompressed);
            return global::Snappier.Snappy.CompressToArray(uncompressed);
        }
    }
}
