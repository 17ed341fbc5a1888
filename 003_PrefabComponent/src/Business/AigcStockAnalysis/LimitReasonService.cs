using System.Collections.Generic;
using System.Threading.Tasks;
using Privotec.Core;
using Privotec.Util;
using static PrefabComponent.Util.PrivotecContextHelper;

namespace PrefabComponent.Business.AigcStockAnalysis
{
    /// <summary>
    /// Fetches why a stock hit its price limit on a trade date, over the host's HTTP provider.
    /// </summary>
    public static class LimitReasonService
    {
        // This library chose this address; the path sits beside the
        // limit-strength service of the same host.
        private const string URL = "http://quotes.example/fuyao/pc_privotec_ztjj/focus_limit_up/v1/limit_reason";

        /// <summary>
        /// Null when the reply is empty or not JSON.
        /// </summary>
        public static async Task<LimitReasonResponse> FetchLimitReasonAsync(Security security, string tradeDate)
        {
            string url = $"{URL}?market={security.Market.OldIdOrNewMarket}&code={security.Code}&date={tradeDate}";
            string responseString = await PrivotecContext.DataAccessor.DataProviders.HttpProvider.HttpGetStringAsync(url, new Dictionary<string, string>());
            return JsonHelper.DeserializeObject(responseString, out LimitReasonResponse reply) ? reply : null;
        }
    }
}
