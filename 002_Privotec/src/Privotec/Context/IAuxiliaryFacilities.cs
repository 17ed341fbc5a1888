namespace Privotec.Context
{
    /// <summary>
    /// Holder of the display scheme, timer, statistics, log and HTTP services.
    /// </summary>
    public interface IAuxiliaryFacilities : IPrivotecInterface
    {
        IDisplaySchemeManager DisplaySchemeManager { get; }
        IGlobalTimer GlobalTimer { get; }
        IPrivotecCbas PrivotecCbas { get; }
        ILogger Logger { get; }
        IPrivotecHttp PrivotecHttp { get; }
    }
}
