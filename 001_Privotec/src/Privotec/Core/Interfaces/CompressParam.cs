namespace Privotec.Core.Interfaces
{
    /// <summary>
    /// One compression run: format, direction and the bytes.
    /// </summary>
    public class CompressParam
    {
        public CompressType CompressType { get; set; }

        public CompressAction Action { get; set; }

        public CompressFlow Flow { get; set; }
    }
}
