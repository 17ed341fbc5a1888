/*
 * Builds a request URL from the filters and the optional trade date, fetches it with the context
 * cookie through the accessor's HTTP provider, and deserializes the JSON body into LimitUpperInfo.
 * Each call returns a LimitUpperResponse: Data is set only when the status code is 0, and
 * otherwise ErrorMsg holds the service's message, a no-data text or the caught exception's
 * message.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PrefabComponent.Components.AigcLimitStrength;
using Privotec.Core.Interfaces.DataAccess.Business;
using Privotec.Core.Interfaces.DataAccess.DataFetch.DataProviders;
using Privotec.Core.Interfaces.Interface.DataAccess;

namespace Privotec.Provider.LimitUpper
{
    /// <summary>
    /// Queries the limit-up/limit-down statistics of a trade date from the limit-strength service
    /// (AigcLimitStrengthConstants.ApiPath); failures are reported through ErrorMsg, never thrown.
    /// </summary>
    internal class LimitUpperProvider : IQueryLimitUpperProvider
    {
        private readonly IDataAccessor _dataAccessor;

        public LimitUpperProvider(IDataAccessor dataAccessor)
        {
            _dataAccessor = dataAccessor;
        }

        public async Task<IQueryLimitUpperResponse> QueryLimitUpperInfoAsync(IQueryLimitUpperParameters parameters)
        {
            var result = new LimitUpperResponse();
            // The filters go as one comma-separated list; no date asks for the service's current day.
            var requestUrl = AigcLimitStrengthConstants.ApiPath + $"filter={string.Join(",", parameters?.Filter ?? new List<string>())}";
            if (parameters?.Date != null)
            {
                // The date is written as year, month and day in eight digits with no separators.
                requestUrl += $"&date={parameters.Date.Value:yyyyMMdd}";
            }
            try
            {
                var response = await _dataAccessor.DataProviders.HttpProvider.HttpGetStringAsync(requestUrl, _dataAccessor.ContextProvider?.Cookie, new Dictionary<string, string> { { "Accept-Encoding", "gzip" } });
                // A null or empty body skips deserializing and ends in the no-data branch below.
                var info = string.IsNullOrEmpty(response) ? null : _dataAccessor.ToolsProviders.JsonProvider.Deserialize<LimitUpperInfo>(response);
                if (info == null)
                {
                    result.ErrorMsg = "QueryLimitUpper: no data return";
                }
                else if (info.StatusCode != 0)
                {
                    // On a nonzero status code, Data stays null and the service's own text is
                    // passed through.
                    result.ErrorMsg = info.StatusMsg;
                }
                else
                {
                    result.Data = info.Data;
                }
            }
            catch (Exception e)
            {
                // Exceptions from the request or from deserializing end here; Data stays null, so
                // callers should check ErrorMsg before reading Data.
                result.ErrorMsg = "UnknowException：" + e.Message;
            }
            return result;
        }
    }
}
