/*
 * Static calls that fetch hot-theme data and related quotes. The block, stock, block-stock and
 * ETF-binding lookups each build a URL and issue a GET through the context's HTTP provider with an
 * empty header dictionary. Each then hands the text to the context's JSON helper and returns
 * whatever it yields. GetMainNetDataAsync goes through the data accessor instead: it builds code
 * selectors and a snapshot index request, queries the specific-data service with a source header,
 * and returns a map from code to value. No state is shared between calls except that constant
 * header dictionary.
 */
using Privotec.Core.Interfaces;
using Privotec.Core.Interfaces.DataAccess.Business;
using PrefabComponent.Business.HotTheme.Model;
using static PrefabComponent.Util.PrivotecContextHelper;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PrefabComponent.Business.HotTheme.Service
{
    /// <summary>
    /// Static helpers that fetch hot-theme data over HTTP and deserialize it into the response
    /// models, all through the shared PrivotecContext HTTP provider and JSON helper.
    /// </summary>
    public class HotThemeBlockStockService
    {
        private const string URL = "http://apigate.example/d/platform";
        /// <summary>
        /// 获取板块数据
        /// </summary>
        /// <param name="themeKey"></param>
        /// <returns></returns>
        public static async Task<HotThemeBlockResponse> GetBlockDataAsync(string themeKey)
        {
            // theme_key is URL-encoded so spaces, ampersands or non-ASCII theme names survive the
            // query string.
            string url = $"{URL}/event/hot_theme/v1/themes/blocks?theme_key={System.Web.HttpUtility.UrlEncode(themeKey)}";
            string responseString = await PrivotecContext.DataAccessor.DataProviders.HttpProvider.HttpGetStringAsync(url, new Dictionary<string, string>());
            var JsonHelper = PrivotecContext.GetInterface<Privotec.Context.Tools.IJsonHelper>();
            // The helper's result is returned unchanged; status_code and status_msg on the
            // response are left to the caller.
            return JsonHelper.DeserializeObjectByString<HotThemeBlockResponse>(responseString, null);
        }

        /// <summary>
        /// 获取股票数据
        /// </summary>
        /// <param name="themeKey"></param>
        /// <returns></returns>
        public static async Task<HotThemeStocksResponse> GetStockDataAsync(string themeKey)
        {
            string url = $"{URL}/event/hot_theme/v1/themes/stocks?theme_key={System.Web.HttpUtility.UrlEncode(themeKey)}";
            string responseString = await PrivotecContext.DataAccessor.DataProviders.HttpProvider.HttpGetStringAsync(url, new Dictionary<string, string>());
            var JsonHelper = PrivotecContext.GetInterface<Privotec.Context.Tools.IJsonHelper>();
            return JsonHelper.DeserializeObjectByString<HotThemeStocksResponse>(responseString, null);
        }

        /// <summary>
        /// 获取板块的股票数据
        /// </summary>
        /// <param name="themeKey"></param>
        /// <param name="blockCode"></param>
        /// <returns></returns>
        public static async Task<HotThemeBlockStocksResponse> GetBlockStockDataAsync(string themeKey, string blockCode)
        {
            // This adds block_code as a second query parameter after the encoded theme key.
            string url = $"{URL}/event/hot_theme/v1/themes/block_stocks?theme_key={System.Web.HttpUtility.UrlEncode(themeKey)}&block_code={blockCode}";
            string responseString = await PrivotecContext.DataAccessor.DataProviders.HttpProvider.HttpGetStringAsync(url, new Dictionary<string, string>());
            var JsonHelper = PrivotecContext.GetInterface<Privotec.Context.Tools.IJsonHelper>();
            return JsonHelper.DeserializeObjectByString<HotThemeBlockStocksResponse>(responseString, null);
        }

        /// <summary>
        /// 获取执行etf数据
        /// </summary>
        /// <param name="security"></param>
        /// <returns></returns>
        public static async Task<EtfResponse> GetRelatedStockAsync(Privotec.Core.Security security)
        {
            // Precondition: security must be non-null, since Code and Market are read directly.
            string code = security.Code;
            // OldIdOrNewMarket supplies the market segment of the path, which is placed before the
            // code.
            string market = security.Market.OldIdOrNewMarket;

            string url = $"http://eq.example/eq/open/api/index_capital/v1/bindetf/{market}/{code}";

            string responseString = await PrivotecContext.DataAccessor.DataProviders.HttpProvider.HttpGetStringAsync(url, new Dictionary<string, string>());
            var JsonHelper = PrivotecContext.GetInterface<Privotec.Context.Tools.IJsonHelper>();
            return JsonHelper.DeserializeObjectByString<EtfResponse>(responseString, null);
        }

        /// <summary>
        /// This header goes with every specific-data query in GetMainNetDataAsync; being static,
        /// one instance is shared by all calls.
        /// </summary>
        private static readonly Dictionary<string, string> _sourceIdDic = new()
        {
            { "Source-Id", "YOUR_SOURCE_ID" },
        };

        /// <summary>
        /// 获取股票的净额数据
        /// </summary>
        /// <param name="blocks"></param>
        /// <param name="securities"></param>
        /// <returns></returns>
        public static async Task<Dictionary<string, double>> GetMainNetDataAsync(List<string> blocks, List<Privotec.Core.Security> securities)
        {
            Dictionary<string, double> dictMainNet = new Dictionary<string, double>();
            // This drops entries that Security.IsNullOrBad rejects, and ?. keeps a null list null
            // so the next check returns an empty map. Example: if one of three entries is
            // rejected, two remain.
            securities = securities?.Where(item => !Privotec.Core.Security.IsNullOrBad(item))?.ToList();
            if (securities is null || !securities.Any())
                return dictMainNet;

            ISpecificCodeSelectorsBuilder specificCodeSelectorsBuilder = PrivotecContext.DataAccessor.ParameterFactory.Builders.CreateSpecificCodeSelectors();
            // When blocks are given, an intersection selector on self_block_code is added; null or
            // empty blocks add no block selector.
            if (blocks is not null && blocks.Any())
            {
                specificCodeSelectorsBuilder.IntersectionCodes("self_block_code", blocks);
            }

            if (securities is not null && securities.Any())
            {
                // The filtered securities themselves become the codes to query.
                specificCodeSelectorsBuilder.IncludeCodes(securities);
            }
            var specificCodeSelectors = specificCodeSelectorsBuilder.Build();

            // Only one snapshot index is requested, so each returned code is read for a single
            // value below.
            var specificIndexes = PrivotecContext.DataAccessor.ParameterFactory.Builders.CreateSpecificIndexes().TimeStamp("0").TimeType("SNAPSHOT").Build("main_net_inflow");
            var specificIndexList = new List<SpecificIndexes>() { specificIndexes };

            var parameters = PrivotecContext.DataAccessor.ParameterFactory.FuyaoBuilders.CreateSpecificParameters(specificCodeSelectors, specificIndexList, null, null, null);
            string path = "http://dataq.example/fetch-data-server/fetch/v1/specific_data";
            var specificResult = await PrivotecContext.DataAccessor.QueryFuyaoSpecificDataAsync(parameters, path, _sourceIdDic);
            // Only a zero ErrorCode with a non-empty data list is read. Any other reply, including
            // a null Value, leaves the map empty.
            if (specificResult.Value?.ErrorCode == 0 && specificResult.Value?.Data?.Data is not null && specificResult.Value.Data.Data.Any())
            {
                foreach (var item in specificResult.Value?.Data?.Data)
                {
                    if (!string.IsNullOrEmpty(item.Code) && item.Data is not null && item.Data.Any())
                    {
                        // The first value of each code is parsed with the current culture, and
                        // text that fails to parse is stored as NaN. A code repeated in the reply
                        // keeps its last value. Example: "12.5" gives 12.5, "--" gives NaN.
                        dictMainNet[item.Code] = double.TryParse(item.Data.First().Value, out double value) ? value : double.NaN;
                    }
                }
            }

            return dictMainNet;
        }
    }
}
