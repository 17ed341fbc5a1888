namespace Privotec.Core.Interfaces
{
    /// <summary>
    /// The bytes of a compression run: a slice of SourceBytes.
    /// </summary>
    public class CompressFlow
    {
        public byte[] SourceBytes { get; set; }

        public int StartIndex { get; set; }

        public int Count { get; set; }
    }
}
