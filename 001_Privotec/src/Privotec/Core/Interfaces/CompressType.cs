namespace Privotec.Core.Interfaces
{
    /// <summary>
    /// Compression format.
    /// </summary>
    public enum CompressType
    {
        Zlib,
        Snappy
    }
}
