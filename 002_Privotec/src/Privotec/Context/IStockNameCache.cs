using Privotec.Core;

namespace Privotec.Context
{
    /// <summary>
    /// Names of securities, from the host.
    /// </summary>
    public interface IStockNameCache : IPrivotecInterface
    {
        string GetStockNameByType(Security security, StockNameType type);
    }
}
