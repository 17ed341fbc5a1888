namespace Privotec.Core.Interfaces
{
    /// <summary>
    /// An ability slot of IApplicationAbility; nothing in this library fills it.
    /// </summary>
    public interface ICryptography
    {
    }
}
