namespace Privotec.Context
{
    /// <summary>
    /// Holder of the display scheme, timer, statistics, log and HTTP services.
    /// </summary>
    public interface IAuxiliaryFacilities : IPrivotecInterface
    {
    }
}
