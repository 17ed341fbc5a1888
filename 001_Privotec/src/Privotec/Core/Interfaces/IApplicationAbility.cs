namespace Privotec.Core.Interfaces
{
    /// <summary>
    /// Abilities the host side offers to the library (compression, Base64, ...).
    /// </summary>
    public interface IApplicationAbility
    {
        INotifyAbility NotifyAbility { get; set; }
        IDataProcessingAbility DataProcesser { get; set; }
        IBase64 Base64 { get; set; }
        ICryptography Cryptography { get; set; }
        ICompressor Compressor { get; set; }
    }
}
