/*
 * Implements the accessor's query surface. Most queries create their provider on first use, keep
 * it in DataProviders, and wrap the awaited result in a Result whose Value is the provider's
 * response. Realtime, sort and subscription calls pass straight through to static API classes.
 * RequestCodeStatusDataAsync is built on QueryTradeDateAsync, so it shares the same cached
 * trade-date provider. History snapshots go through an extension object that is also created once
 * and kept in a field.
 */
using Privotec.Core.Interfaces.Interface.DataAccess;
using Privotec.Core.Interfaces.DataAccess.Business;
using Privotec.Core.Interfaces.DataAccess.Context;
using Privotec.Api.Quotes.Protocols.Api.Request.HistorySnapshot;
using Privotec.Api.Quotes.Protocols.Api;
using Privotec.Core.Interfaces.DataAccess.DataProviders;
using Privotec.Core.Interfaces;
using Garnonex.DataAccessImpl.APIs.Realtime;
using Privotec.Core.Interfaces.Interface.Models;
using Privotec.Core.Interfaces.Interface.Reponse;
using Privotec.Core.Interfaces.Model;
using Privotec.Core.Interfaces.Interface;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;
using Privotec.Core.Interfaces.Reponse;
using Privotec.Api.Quotes.Protocols.Api.AspectProxy;
using Privotec.Api.Quotes.Protocols.Api.Request;
using Privotec.Provider.FuyaoCommon;
using Privotec.Core;
using Garnonex.DataAccessImpl.APIs.Sort;
using System.Collections.Generic;
using System.Linq;
using Garvitia.DataAccess.Impl.Instructure;

namespace Garnonex.DataAccess
{
    public partial class DataAccessImpl : IDataAccessor
    {
        /// <summary>
        /// Created by the first QueryHistorySnapshotAsync call and reused afterwards. The accessor
        /// itself is passed to its constructor.
        /// </summary>
        private HistorySnapshotExtenstion _historySnapshotExtenstion;

        public async Task<IResult<IQueryCloudMapResponse>> QueryCloudMapInfoAsync(IQueryCloudMapParameters parameters)
        {
            // A provider already in the slot is reused, so a replacement assigned into
            // DataProviders beforehand takes effect here.
            if (DataProviders.QueryCloudMapProvider == null)
            {
                DataProviders.QueryCloudMapProvider = new Privotec.Provider.HeatMap.CloudMapProvider(this);
            }
            return new Result<IQueryCloudMapResponse>() { Value = await DataProviders.QueryCloudMapProvider.QueryCloudMapInfoAsync(parameters) };
        }

        /// <summary>
        /// Gets the IDataAccessor method with this name and reads its ServiceAtribute, including
        /// inherited attributes. When the attribute is present, its Before hook runs with this
        /// accessor. When it is absent, nothing runs.
        /// </summary>
        private void HandleBefore(string mehtodName)
        {
            var dynamicProxy = typeof(IDataAccessor).GetMethod(mehtodName).GetCustomAttribute<ServiceAtribute>(true);
            dynamicProxy?.Before(this);
        }

        /// <summary>
        /// The interval and specific queries share one FuyaoDataProvider. Whichever runs first
        /// creates it. requestUrl and headerParams are forwarded unchanged and may be null.
        /// </summary>
        public async Task<IResult<IFuyaoIntervalDataResponse>> QueryFuyaoIntervalDataAsync(IQueryFuyaoIntervalParameters parameters, string? requestUrl = null, IDictionary<string, string>? headerParams = null)
        {
            if (DataProviders.FuyaoDataProvider == null)
            {
                DataProviders.FuyaoDataProvider = new FuyaoDataProvider(this);
            }
            return new Result<IFuyaoIntervalDataResponse>() { Value = await DataProviders.FuyaoDataProvider.RequestFuyaoIntervalDataAsync(parameters, requestUrl, headerParams) };
        }

        public async Task<IResult<IFuyaoSpecificDataResponse>> QueryFuyaoSpecificDataAsync(IQueryFuyaoSpecificParameters parameters, string? requestUrl = null, IDictionary<string, string>? headerParams = null)
        {
            if (DataProviders.FuyaoDataProvider == null)
            {
                DataProviders.FuyaoDataProvider = new FuyaoDataProvider(this);
            }
            return new Result<IFuyaoSpecificDataResponse>() { Value = await DataProviders.FuyaoDataProvider.RequestFuyaoSpecificDataAsync(parameters, requestUrl, headerParams) };
        }

        /// <summary>
        /// Also called by RequestCodeStatusDataAsync, so both share this cached provider.
        /// </summary>
        public async Task<IResult<IQueryTradeDateResponse>> QueryTradeDateAsync(IQueryTradeDateParameters parameters)
        {
            if (DataProviders.TradeDateProvider == null)
            {
                DataProviders.TradeDateProvider = new Privotec.Provider.TradeDate.TradeDateProvider(this);
            }
            return new Result<IQueryTradeDateResponse>() { Value = await DataProviders.TradeDateProvider.QueryTradeDateAsync(parameters) };
        }

        /// <summary>
        /// Same lazy pattern: the limit-up/limit-down provider is built once and reused.
        /// </summary>
        public async Task<IResult<IQueryLimitUpperResponse>> QueryLimitUpperInfoAsync(IQueryLimitUpperParameters parameters)
        {
            if (DataProviders.QueryLimitUpperProvider == null)
            {
                DataProviders.QueryLimitUpperProvider = new Privotec.Provider.LimitUpper.LimitUpperProvider(this);
            }
            return new Result<IQueryLimitUpperResponse>() { Value = await DataProviders.QueryLimitUpperProvider.QueryLimitUpperInfoAsync(parameters) };
        }

        /// <summary>
        /// The current trade date of the security's market, read from the trade-date service for
        /// today: today when it is a trading day, else the trading day before it.
        /// </summary>
        public async Task<ICodeStatusReplyData> RequestCodeStatusDataAsync(ICodeParameters parameters)
        {
            var reply = new CodeStatusReplyData();
            // Null when the call returns no Value or no Data. In that case no code status is added
            // below.
            var tradeDate = (await QueryTradeDateAsync(ParameterFactory.Business.CreateTradeDateParameters(System.DateTime.Today, 0, 1))).Value?.Data;
            // On a non-trading day, the first entry of PrevDates is used; otherwise TradeDate is
            // used. When IsTradingDay is not false, TradeDate is taken even if it is empty.
            var date = tradeDate?.IsTradingDay == false ? tradeDate.PrevDates?.FirstOrDefault() : tradeDate?.TradeDate;
            // A null or non-numeric date leaves CodeStatusList empty. An empty reply is still
            // returned rather than an error.
            if (long.TryParse(date, out var value))
            {
                // A null parameters object yields a status entry with a null Security.
                reply.CodeStatusList.Add(new CodeStatus { Security = parameters?.Security, TradeDate = value });
            }
            return reply;
        }

        /// <summary>
        /// Makes the same call as RequestRealtimeDataAsync; intraday has no separate path here.
        /// </summary>
        public Task<IRealtimeReplyData> RequestIntradayRealtimeDataAsync(IRealtimeQuoteParameters requestParameter)
        {
            return RealtimeApiImpl.RequestRealtimeDataAsync(requestParameter);
        }

        public Task<IRealtimeReplyData> RequestRealtimeDataAsync(IRealtimeQuoteParameters requestParameter)
        {
            return RealtimeApiImpl.RequestRealtimeDataAsync(requestParameter);
        }

        public Task<ISortMarketReplyData> RequestSortDataAsync(ISortQuoteParmeters parameters)
        {
            return SortApiImpl.RequestSortDataAsync(parameters);
        }

        /// <summary>
        /// Returns a wrapper for pushed updates. Delivery itself runs through the push channel in
        /// DataCenterService.
        /// </summary>
        public IPushWrapper<IRealtimeSubScribeData> SubscribeRealtime(IRealtimeQuoteParameters parameters)
        {
            return RealtimeApiImpl.SubscribeRealtime(parameters);
        }

        public Task<IHistorySnapshotReplyData> QueryHistorySnapshotAsync(IHistorySnapshotParameters parameters)
        {

            // Builds the extension on first use; later calls reuse it.
            if (_historySnapshotExtenstion == null)
            {
                _historySnapshotExtenstion = new HistorySnapshotExtenstion(this);
            }
            return _historySnapshotExtenstion.QueryHistorySnapshotAsync(parameters);

        }
    }
}
