namespace Privotec.Core.Interfaces
{
    /// <summary>
    /// Direction of a compression run.
    /// </summary>
    public enum CompressAction
    {
        Compress,
        Decompress
    }
}
