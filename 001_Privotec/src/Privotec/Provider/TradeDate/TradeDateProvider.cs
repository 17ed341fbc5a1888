/*
 * Queries the trade-date service with a GET request and converts its reply into an
 * IQueryTradeDateResponse. The request parameters are spliced into a query string, and the body is
 * parsed into TradeDateInfo through the accessor's JsonProvider. The status code then decides
 * between failure and success.
 */
using Privotec.Core.Interfaces;
using Privotec.Core.Interfaces.DataAccess.Business;
using Privotec.Core.Interfaces.DataAccess.DataProviders;
using Privotec.Core.Interfaces.Interface.DataAccess;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Privotec.Provider.TradeDate
{
    class TradeDateProvider : IQueryTradeDateProvider
    {
        private readonly IDataAccessor _dataAccessor;

        private readonly string Url = "https://tradedate-service.example/fuyao/tradedate/default/v1/trade_date/get_offset_list_new?";
        public TradeDateProvider(IDataAccessor dataAccessor)
        {
            _dataAccessor = dataAccessor;
        }
        public async Task<IQueryTradeDateResponse> QueryTradeDateAsync(IQueryTradeDateParameters parameters)
        {
            var result = new TradeDateResponse();
            // These fixed headers go with every query, and Accept-Encoding asks for a
            // gzip-compressed body.
            var headers = new Dictionary<string, string>()
            {
                {"App-Platform", "tyb" },
                {"Accept-Encoding","gzip" },
                {"X-Fuyao-Auth", "<AUTH_TOKEN>" }
            };

            // For example, with Next and Prev at the factory default of 10, the URL ends in
            // &next=10&prev=10. Each value is inserted with its default text formatting.
            var requestUrl = Url + $"domain={parameters.Domain}&market_code={parameters.MarketCode}&trade_date={parameters.TradeDate}&next={parameters.Next}&prev={parameters.Prev}";
            var response = await _dataAccessor.DataProviders.HttpProvider.HttpGetStringAsync(requestUrl, headers);
            // A null provider anywhere in this chain makes tradeDateInfo null, which then takes
            // the P_UNKOWN_ERROR branch below.
            var tradeDateInfo = _dataAccessor?.ToolsProviders?.JsonProvider?.Deserialize<TradeDateInfo>(response);
            if (string.IsNullOrEmpty(response) || tradeDateInfo == null)
            {
                result.ErrorCode = BussinessResponseCode.P_UNKOWN_ERROR;
                result.ErrorMsg = "QueryTradeDate:can not get the response!";
                return result;
            }
            // Only a status code of -1 counts as failure. A null code, or any other value, falls
            // through to success, and Data is returned as parsed.
            if (tradeDateInfo.StatusCode == -1)
            {
                result.ErrorCode = BussinessResponseCode.P_FAILED;
                result.ErrorMsg = "QueryTradeDate: error message: " + tradeDateInfo.StatusMsg + "!";
                return result;
            }

            result.ErrorCode = BussinessResponseCode.P_SUCCESS;
            result.Data = tradeDateInfo.Data;
            return result;
        }
    }
}
