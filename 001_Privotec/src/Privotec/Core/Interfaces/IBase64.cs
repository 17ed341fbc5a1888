namespace Privotec.Core.Interfaces
{
    /// <summary>
    /// Base64 variants of the terminal; nothing in this library fills it.
    /// </summary>
    public interface IBase64
    {
        string Encode(Base64Type type, byte[] bytes);
    }
}
