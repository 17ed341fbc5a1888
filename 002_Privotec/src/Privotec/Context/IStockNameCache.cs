namespace Privotec.Context
{
    /// <summary>
    /// Names of securities, from the host.
    /// </summary>
    public interface IStockNameCache : IPrivotecInterface
    {
    }
}
