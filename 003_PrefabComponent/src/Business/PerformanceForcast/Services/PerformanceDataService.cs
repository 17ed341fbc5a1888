using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MaybeAbnormalFluctuation.Models;
using Newtonsoft.Json;
using PrefabComponent.Business.PerformanceForcast.Models;
using Privotec.Core;
using static PrefabComponent.Util.PrivotecContextHelper;

namespace PrefabComponent.Business.PerformanceForcast.Services
{
    /// <summary>
    /// Fetches the latest performance results of the stocks and the reports of one stock over the
    /// host's HTTP provider. A reply is a status envelope (ApiResponse) whose data lists the rows,
    /// read by the names of the row models.
    /// </summary>
    public static class PerformanceDataService
    {
        // This library chose these addresses; the paths sit beside the
        // limit-strength service of the same host.
        private const string LatestUrl = "http://quotes.example/fuyao/pc_privotec_ztjj/performance_forecast/v1/latest";

        private const string HistoryUrl = "http://quotes.example/fuyao/pc_privotec_ztjj/performance_forecast/v1/history";

        /// <summary>
        /// The latest results; each row's Security is its MarketId and Code.
        /// </summary>
        public static async Task<PerformanceDataResult> QueryLatestAsync()
        {
            var (rows, error) = await QueryAsync<StockPerformanceModel>(LatestUrl);
            if (rows == null)
            {
                return PerformanceDataResult.Error(error);
            }
            rows.ForEach(row => row.Security = Security.FromString(row.MarketId, row.Code));
            return PerformanceDataResult.Success(rows, rows.Count, false, 1);
        }

        public static async Task<HistoricalPerformanceDataResult> QueryHistoryAsync(Security security)
        {
            var (rows, error) = await QueryAsync<HistoricalPerformanceModel>($"{HistoryUrl}?market={security.Market.OldIdOrNewMarket}&code={security.Code}");
            return rows == null ? HistoricalPerformanceDataResult.Error(error) : HistoricalPerformanceDataResult.Success(rows, rows.Count, false, 1);
        }

        /// <summary>
        /// The rows of a reply; null with the reason when the request fails, the reply is empty or
        /// its status is not 0.
        /// </summary>
        private static async Task<(List<T> Rows, string Error)> QueryAsync<T>(string url)
        {
            try
            {
                var text = await PrivotecContext.DataAccessor.DataProviders.HttpProvider.HttpGetStringAsync(url, new Dictionary<string, string>());
                var reply = JsonConvert.DeserializeObject<ApiResponse<List<T>>>(text);
                return reply?.StatusCode == 0 && reply.Data != null ? (reply.Data, null) : (null, reply?.StatusMsg);
            }
            catch (Exception ex)
            {
                return (null, ex.Message);
            }
        }
    }
}
