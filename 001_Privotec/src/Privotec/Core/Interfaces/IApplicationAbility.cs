namespace Privotec.Core.Interfaces
{
    /// <summary>
    /// Abilities the host side offers to the library (compression, Base64, ...).
    /// </summary>
    public interface IApplicationAbility
    {
        IBase64 Base64 { get; set; }
    }
}
