/*
 * Groups the data providers behind IDataProviders as settable properties. Only HttpProvider gets a
 * default, a new HttpProvider that routes requests through the data center. Every other provider
 * stays null until something assigns it, so callers need those set before use.
 */
using Privotec.Core.Interfaces.DataAccess.DataFetch.DataProviders;
using Privotec.Core.Interfaces.DataAccess.DataProviders;

namespace Garvitia.DataAccess.Impl.Instructure.Services
{
    internal class GarvitiaDataProvider : IDataProviders
    {

        public IDataPoolProvider DataPoolProvider { get; set;}

        public IQueryNewsProvider QueryNewsProvider { get; set; }

        public IHttpProvider HttpProvider { get; set; }= new HttpProvider();
        public IQueryHotDiagramProvider QueryHotDiagramProvider { get; set; }

        public IQueryLimitUpperProvider QueryLimitUpperProvider { get; set; }

        public IQueryCloudMapProvider QueryCloudMapProvider { get; set; }

        public IFuyaoDataProvider FuyaoDataProvider { get; set; }

        public IQueryKeyRemindersProvider QueryKeyRemindersProvider { get; set; }
        public IQueryVolumeProfileProvider QueryVolumeProfileProvider { get; set; }

        public IQueryFinanceDataProvider FinanceDataProvider { get; set; }

        public IQueryTradeDateProvider TradeDateProvider { get; set; }
    }
}
