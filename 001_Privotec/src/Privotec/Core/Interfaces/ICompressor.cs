namespace Privotec.Core.Interfaces
{
    /// <summary>
    /// Compresses or decompresses bytes.
    /// </summary>
    public interface ICompressor
    {
        byte[] Run(CompressParam param);
    }
}
