/*
 * Parameters for these calls come from the factories. The quote, sort, status and snapshot calls
 * return their reply data directly, while the cloud map, Fuyao, trade date and limit-up queries
 * wrap their response in IResult. A subscription stays open until its wrapper is closed.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Privotec.Core.Interfaces.DataAccess.Business;
using Privotec.Core.Interfaces.DataAccess.Context;
using Privotec.Core.Interfaces.DataAccess.DataProviders;
using Privotec.Core.Interfaces.Interface.Models;
using Privotec.Core.Interfaces.Interface.Reponse;
using Privotec.Core.Interfaces.Model;
using Privotec.Core.Interfaces.Reponse;

namespace Privotec.Core.Interfaces.Interface.DataAccess
{
    /// <summary>
    /// The data access that the panels and services use: quotes, sort, subscriptions, history
    /// snapshots and the HTTP services, with its parameter factory, providers, context and tools.
    /// </summary>
    public interface IDataAccessor
    {
        /// <summary>
        /// The only settable member; the three providers below are read-only.
        /// </summary>
        IDataParameterFactory ParameterFactory { get; set; }

        IDataProviders DataProviders { get; }

        IContextProvider ContextProvider { get; }

        IToolsProviders ToolsProviders { get; }

        Task<IResult<IQueryCloudMapResponse>> QueryCloudMapInfoAsync(IQueryCloudMapParameters parameters);

        /// <summary>
        /// Both Fuyao queries take an optional request URL and header map, and both are null by
        /// default.
        /// </summary>
        Task<IResult<IFuyaoIntervalDataResponse>> QueryFuyaoIntervalDataAsync(IQueryFuyaoIntervalParameters parameters, string requestUrl = null, IDictionary<string, string> headerParams = null);

        Task<IResult<IFuyaoSpecificDataResponse>> QueryFuyaoSpecificDataAsync(IQueryFuyaoSpecificParameters parameters, string requestUrl = null, IDictionary<string, string> headerParams = null);

        Task<IResult<IQueryTradeDateResponse>> QueryTradeDateAsync(IQueryTradeDateParameters parameters);

        Task<IRealtimeReplyData> RequestIntradayRealtimeDataAsync(IRealtimeQuoteParameters requestParameter);

        Task<IRealtimeReplyData> RequestRealtimeDataAsync(IRealtimeQuoteParameters requestParameter);

        Task<ISortMarketReplyData> RequestSortDataAsync(ISortQuoteParmeters parameters);

        /// <summary>
        /// Returns at once, not as a task; values then arrive through the wrapper's event until
        /// Close.
        /// </summary>
        IPushWrapper<IRealtimeSubScribeData> SubscribeRealtime(IRealtimeQuoteParameters parameters);

        Task<IHistorySnapshotReplyData> QueryHistorySnapshotAsync(IHistorySnapshotParameters parameters);

        Task<IResult<IQueryLimitUpperResponse>> QueryLimitUpperInfoAsync(IQueryLimitUpperParameters parameters);

        /// <summary>
        /// Its parameters come from ICodeParameterFactory, which takes one security each time.
        /// </summary>
        Task<ICodeStatusReplyData> RequestCodeStatusDataAsync(ICodeParameters parameters);
    }
}
