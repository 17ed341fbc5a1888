using Privotec.Core.Interfaces.DataAccess.DataFetch.DataProviders;

namespace Privotec.Core.Interfaces.DataAccess.DataProviders
{
    /// <summary>
    /// The provider slots of the data access; a query fills its slot on first use.
    /// </summary>
    public interface IDataProviders
    {
        IDataPoolProvider DataPoolProvider { get; set; }

        IQueryNewsProvider QueryNewsProvider { get; set; }

        IHttpProvider HttpProvider { get; set; }

        IQueryHotDiagramProvider QueryHotDiagramProvider { get; set; }

        IQueryLimitUpperProvider QueryLimitUpperProvider { get; set; }

        IQueryCloudMapProvider QueryCloudMapProvider { get; set; }

        IFuyaoDataProvider FuyaoDataProvider { get; set; }

        IQueryKeyRemindersProvider QueryKeyRemindersProvider { get; set; }

        IQueryVolumeProfileProvider QueryVolumeProfileProvider { get; set; }

        IQueryFinanceDataProvider FinanceDataProvider { get; set; }

        IQueryTradeDateProvider TradeDateProvider { get; set; }
    }
}
