using Privotec.Core.Interfaces.DataAccess.DataFetch.DataProviders;

namespace Privotec.Core.Interfaces.DataAccess.DataProviders
{
    /// <summary>
    /// The provider slots of the data access; a query fills its slot on first use.
    /// </summary>
    public interface IDataProviders
    {
        IHttpProvider HttpProvider { get; set; }

        IQueryLimitUpperProvider QueryLimitUpperProvider { get; set; }

        IQueryCloudMapProvider QueryCloudMapProvider { get; set; }

        IFuyaoDataProvider FuyaoDataProvider { get; set; }

        IQueryTradeDateProvider TradeDateProvider { get; set; }
    }
}
