using System.Collections.Generic;
using System.Threading.Tasks;
using Privotec.Core;
using Privotec.Util;
using static PrefabComponent.Util.PrivotecContextHelper;

namespace PrefabComponent.Business.AigcStockAnalysis
{
    /// <summary>
    /// Fetches a stock's short profile (hot rank, highlights, business, concepts, controller,
    /// region) over the host's HTTP provider.
    /// </summary>
    public static class ShortWatchService
    {
        // This library chose this address; the path sits beside the
        // limit-strength service of the same host.
        private const string URL = "http://quotes.example/fuyao/pc_privotec_ztjj/stock_profile/v1/short_watch";

        /// <summary>
        /// Null when the reply is empty or not JSON.
        /// </summary>
        public static async Task<ShortWatchResponse> FetchShortWatchAsync(Security security)
        {
            string url = $"{URL}?market={security.Market.OldIdOrNewMarket}&code={security.Code}";
            string responseString = await PrivotecContext.DataAccessor.DataProviders.HttpProvider.HttpGetStringAsync(url, new Dictionary<string, string>());
            return JsonHelper.DeserializeObject(responseString, out ShortWatchResponse reply) ? reply : null;
        }
    }
}
