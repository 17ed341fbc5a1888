/*
 * Caches per-security trading-time metadata parsed from key=value text and answers lookups for
 * sessions, auction windows, time zone, daylight saving, trade date and new-minute flags. SaveData
 * is the entry point: it parses each line into a set of dictionaries and lists, and the getters
 * read back from them. When nothing was stored, the getters return an empty string, false or a
 * fixed zone offset. Every collection is guarded by the one _sync lock, and MarketChanged and
 * Clear drop cached entries. GetPreTradeDate falls back to a JSON request through
 * DataCenterService when no trade date is cached.
 */
using Privotec.Context;
using Privotec.Context.Misc;
using Privotec.Core;
using Privotec.Core.Extension;
using Privotec.Core.Protocols;
using System.Text.Json.Serialization;
using Privotec.ContextImpl;
using Garnonex.DataAccessImpl.Instructure;
using Garnonex.DataAccessImpl.Instructure.request;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Privotec.Core.Interfaces.Interface.DataAccess;
using Privotec.Core.Interfaces.Response;

namespace Privotec.Sdk
{
    public class time_zone_market_info_service : ITimeZoneMarketInfoService, IPrivotecInterface
    {
        /// <summary>
        /// Request payload serialized in GetPreTradeDate. Method keeps its default, so every
        /// request names the same service method.
        /// </summary>
        internal class TradeDateRequestInfo
        {
            //属性名必须要和request中包含的名称对应
            //注意一定要用小写，否则会找不到服务方法
            [JsonPropertyName("method")]
            public string Method { get; set; } = "requestpretradedate";

            public TradeDateRequestInfo(Security security)
            {

                Code = security.Code.ToString();
                Market = security.Market.OldIdOrNewMarket;
            }
            
            /// <summary>
            /// 商品代码
            /// </summary>
            [JsonPropertyName("code")]
            public string Code
            {
                get;
                set;
            }
            /// <summary>
            /// 商品对应的市场对应的旧ID或者新MARKET(按照直接对接的能取到的)
            /// </summary>
            [JsonPropertyName("market")]
            public string Market
            {
                get;
                set;
            }
        }

        internal class TradeDateResponse : IResponse
        {
            public string JSonString { get; set; }

            public int InstanceID { get; set; }

            /// <summary>
            /// A response counts as bad when its JSON payload is null or empty.
            /// </summary>
            public bool IsBad
            {
                get { return string.IsNullOrEmpty(JSonString); }
            }
        }

        /// <summary>
        /// Shape of the JSON reply read in GetPreTradeDate. A missing ResultList makes that method
        /// return without a date.
        /// </summary>
        internal class TradeDateValues
        {
            /// <summary>
            /// 结果列表，和请求次序一致
            /// </summary>
            [JsonPropertyName("ResultList")]
            public List<CodeTradeValues> ResultList
            {
                get;
                set;
            }
        }
        /// <summary>
        /// One reply entry. GetPreTradeDate parses Market as an old market ID before comparing
        /// securities, and data holds the trade date as an integer.
        /// </summary>
        internal class CodeTradeValues
        {
            /// <summary>
            /// 市场，一开始就转换为Market
            /// </summary>
            [JsonPropertyName("market")]
            public String Market { get; set; }
            /// <summary>
            /// 代码
            /// </summary>
            [JsonPropertyName("code")]
            public String Code { get; set; }
            /// <summary>
            /// 对应交易日
            /// </summary>
            [JsonPropertyName("data")]
            public int data { get; set; }

        }


        /// <summary>
        /// Shared instance. The constructor stays public, so other instances can exist, each with
        /// its own separate caches.
        /// </summary>
        public static time_zone_market_info_service instance = new time_zone_market_info_service();

        /// <summary>
        /// Per-security zone offset, written by set_time_zone and read by get_time_zone, which
        /// falls back to -28800 when a security is absent.
        /// </summary>
        Dictionary<Security, int> combinecode_to_time_zone = new Dictionary<Security, int>(); //store the time zone  type long to DateTime 
        Dictionary<Market, int> market_to_time_zone = new Dictionary<Market, int>(); //store the time zone  type long to DateTime 
        List<Market> market_to_daylight = new List<Market>(); //store the Daylight
        /// <summary>
        /// Holds only securities flagged as daylight saving. Being in the list is what makes
        /// get_time_daylights return true.
        /// </summary>
        List<Security> combinecode_to_daylight = new List<Security>(); //store the Daylight
        Dictionary<Security, string> combinecode_to_timeasix = new Dictionary<Security, string>();//store the timeasix of code
        Dictionary<Market, string> market_to_timeasix = new Dictionary<Market, string>();//store the timeasix of code
        /// <summary>
        /// Keyed by market, not security, so a newminute flag saved for one security applies to
        /// every security of that market.
        /// </summary>
        Dictionary<Market, bool> Market_to_new_time = new Dictionary<Market, bool>();//store the special Market source
        Dictionary<Security, string> combinecode_to_tradedate = new Dictionary<Security, string>();//store the tradedate of code
        /// <summary>
        /// Auction times converted to yyyyMMddHHmm text. The next field keeps the same value
        /// exactly as received.
        /// </summary>
        Dictionary<Security, string> autiontime_to_timeasix = new Dictionary<Security, string>();//store the auctiontime of code
        Dictionary<Security, string> native_autiontime_to_timeasix = new Dictionary<Security, string>();//store the auctiontime of code
        Dictionary<Security, string> Before_After_timeasix = new Dictionary<Security, string>();//store the timeasix of beforeAfter
        /// <summary>
        /// Single lock for every collection here. Each accessor takes it, and MarketChanged swaps
        /// whole collection references while holding it.
        /// </summary>
        object _sync = new object();
        public time_zone_market_info_service()
        {

        }


        public void SaveData(Security code, string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return;
            }
            // Input is newline-separated key=value lines. A line with no '=' or with more than one
            // splits into a count other than two and is skipped.
            string[] items = data.Split('\n');
            foreach (var item in items)
            {
                var kvs = item.Split('=');
                if (kvs.Length != 2)
                {
                    continue;
                }
                // The peraft value holds ranges separated by ';' with '-' between bounds. Numeric
                // parts are kept and each gets a trailing comma, so "100-200;300-400" becomes
                // "100,200,300,400,", and non-numeric parts are dropped.
                if (kvs[0] == ("peraft"))
                {
                    string newSession = string.Empty;
                    string[] beforekvs = kvs[1].Split(';');
                    foreach (var before in beforekvs)
                    {
                        string[] beforetime = before.Split('-');
                        foreach (var timeitem in beforetime)
                        {
                            long time = 0;
                            if (long.TryParse(timeitem, out time))
                            {
                                newSession += timeitem + ",";
                            }
                        }
                    }
                    SetBeforeAfterSession(code, newSession);
                }
                else if (kvs[0] == ("timeindex"))
                {
                    //处理时间格式<时间,状态,时间,状态>转化为Datatime
                    //Std::Vector<std::pair<MarketInfo::TimeSession,MarketInfo::TimeFormat>>
                    string[] timekvs = kvs[1].Split(','); // 14:30,0,09:30,1   |=,0,-,3,-,1
                    // Every comma-separated item that parses as a long is converted through
                    // FromGarvitiaTimeWithLong, and other items stay as they are. Item positions
                    // are therefore preserved in the joined session string.
                    for (int i = 0; i < timekvs.Length; i++)
                    {
                        var timeitem = timekvs[i];
                        long time = 0;
                        if (long.TryParse(timeitem, out time))
                        {
                            timekvs[i] = time.FromGarvitiaTimeWithLong().ToString();
                        }
                    }
                    SetSession(code, string.Join(",", timekvs));
                }
                else if (kvs[0] == ("daylight"))//夏令时 1 是夏令时  0 非
                {
                    // Only the exact text "1" sets daylight saving. Any other value passes false,
                    // which set_time_daylights ignores, so an earlier true is never undone here.
                    set_time_daylights(code, kvs[1] == "1" ? true : false);
                }
                else if (kvs[0] == ("markettimezone"))
                {
                    int time_zone = 0;
                    // A zone that is not an integer is ignored, leaving any earlier value in
                    // place.
                    if (int.TryParse(kvs[1], out time_zone))
                        set_time_zone(code, time_zone);
                } 
                else if (kvs[0] == ("newminute"))
                {
                    if (kvs[1] == "1")
                        SetNewTime(code, true);
                    else
                        SetNewTime(code, false);

                }
                else if (kvs[0] == ("tradedate"))
                {
                    // The trade date is stored as received, without checking its format.
                    SetTradeDate(code, kvs[1]);
                    Privotec.Core.Protocols.Logger.Info($"{code.Code}:save the timeinfo from {kvs[1]}");
                }
            }
            // This second pass runs after the first so that markettimezone and daylight lines,
            // wherever they appear in the same data, are already stored when auction times are
            // converted with get_time_zone and get_time_daylights.
            foreach (var item in items)
            {
                var kvs = item.Split('=');
                if (kvs.Length != 2)
                {
                    continue;
                }
                if (kvs[0] == ("auctiontime"))
                {
                    // The raw value is kept first, and GetAuctionTimeSpan reads this unconverted
                    // form.
                    SetNativeAuctiontimeSession(code, kvs[1]);
                    //处理时间格式<时间,状态,时间,状态>转化为Datatime
                    //Std::Vector<std::pair<MarketInfo::TimeSession,MarketInfo::TimeFormat>>
                    string[] timekvs = kvs[1].Split(','); // 14:30,0,09:30,1   |=,0,-,3,-,1
                    for (int i = 0; i < timekvs.Length; i++)
                    {
                        var timeitem = timekvs[i];
                        long time = 0;
                        if (long.TryParse(timeitem, out time))
                        {
                            // Numeric items are converted with the security's stored zone and
                            // daylight flag and formatted as yyyyMMddHHmm. Non-numeric items are
                            // kept.
                            var dateTime = PrivotecHelper.ToDateTime(time, get_time_zone(code), get_time_daylights(code));
                            timekvs[i] = dateTime.ToString("yyyyMMddHHmm");
                        }
                    }
                    SetAuctiontimeSession(code, string.Join(",", timekvs));
                    // Returns after the first auctiontime line, so later auctiontime lines in the
                    // same data are ignored.
                    return;
                }
            }
        }

        /// <summary>
        /// A null security, or one with no stored zone, yields -28800.
        /// </summary>
        public int get_time_zone(Security code)
        {
            if (code == null)
                return -28800;
            lock (_sync){
                if (combinecode_to_time_zone.ContainsKey(code))
                    return combinecode_to_time_zone[code];
            }
            return -28800;
        }

        public void set_time_zone(Security code, int timezone)
        {
            lock (_sync){
                combinecode_to_time_zone[code] = timezone;
                // Also writes into PublicDictionary.instance while holding this service's lock, so
                // both copies receive the same value.
                PublicDictionary.instance.combinecode_to_time_zone[code] = timezone;
            }
        }

        public void MarketChanged(string market)
        {
            // Only a two-character market text is acted on; anything else returns without touching
            // the caches.
            if (market.Length != 2)
            {
                return;
            }
            lock (_sync)
            {
                // Each collection is rebuilt with a filter that drops an entry only when the
                // market text's first occurrence in the key starts at index 1. An occurrence at
                // index 0, or none at all, keeps the entry. The auction, before/after and
                // newminute maps and PublicDictionary are left as they are.
                combinecode_to_time_zone = combinecode_to_time_zone.Where(item => item.Key.Market.ToString().IndexOf(market) != 1).ToDictionary(a => a.Key, b => b.Value);
                market_to_time_zone = market_to_time_zone.Where(item => item.Key.ToString().IndexOf(market) != 1).ToDictionary(a => a.Key, b => b.Value);
                market_to_daylight = market_to_daylight.Where(item => item.ToString().IndexOf(market) != 1).ToList();
                combinecode_to_daylight = combinecode_to_daylight.Where(item => item.Market.ToString().IndexOf(market) != 1).ToList();
                combinecode_to_timeasix = combinecode_to_timeasix.Where(item => item.Key.Market.ToString().IndexOf(market) != 1).ToDictionary(a => a.Key, b => b.Value);
                combinecode_to_tradedate = combinecode_to_tradedate.Where(item => item.Key.Market.ToString().IndexOf(market) != 1).ToDictionary(a => a.Key, b => b.Value);
                market_to_timeasix = market_to_timeasix.Where(item => item.Key.ToString().IndexOf(market) != 1).ToDictionary(a => a.Key, b => b.Value);
                Privotec.Core.Protocols.Logger.Info("Clear TimeAxis" + market);
            }
        }

        public void Clear()
        {
            // Empties seven collections. The auction, before/after and newminute maps, and the
            // copies in PublicDictionary, keep their contents.
            lock (_sync)
            {
                combinecode_to_time_zone.Clear();
                market_to_time_zone.Clear();
                market_to_daylight.Clear();
                combinecode_to_daylight.Clear();
                combinecode_to_timeasix.Clear();
                market_to_timeasix.Clear();
                combinecode_to_tradedate.Clear();
            }
        }
        
        public void set_time_daylights(Security code, bool is_daylights)
        {
            lock (_sync)
            {
                // Adds only when the flag is true and the security is not listed yet, which keeps
                // this list free of duplicates. The PublicDictionary list is added to at the same
                // time.
                if ((combinecode_to_daylight.IndexOf(code) < 0) & is_daylights)
                {
                    combinecode_to_daylight.Add(code);
                    PublicDictionary.instance.combinecode_to_daylight.Add(code);
                }
            }
        }

        public bool get_time_daylights(Security code)
        {
            lock (_sync)
            {
                if (combinecode_to_daylight.IndexOf(code) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        public List<KeyValuePair<Security, string>> GetAllSessionData()
        {
            lock (_sync)
            {
                // Copies the pairs into a new list while locked, so callers can iterate without
                // holding _sync.
                return combinecode_to_timeasix.ToList();
            }
        }
        /// <summary>
        /// 根据市场和code获取交易session缓存
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public string GetSession(Security code)
        {
            lock (_sync)
            {
                return combinecode_to_timeasix.ContainsKey(code) ? combinecode_to_timeasix[code] : string.Empty;
            }
        }
        /// <summary>
        /// 根据code和session设置时间轴
        /// </summary>
        /// <param name="code"></param>
        /// <param name="session"></param>
        public void SetSession(Security code, string session)
        {
            lock (_sync)
            {
                combinecode_to_timeasix[code] = session;
            }
        }
        
        /// <summary>
        /// 根据市场和code获取交易session缓存
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public string GetNativeAuctiontimeSession(Security code)
        {
            
            lock (_sync)
            {
                return native_autiontime_to_timeasix.ContainsKey(code) ? native_autiontime_to_timeasix[code] : string.Empty;
            }
        }

        public void SetNativeAuctiontimeSession(Security code, string session)
        {
            lock (_sync)
            {
                native_autiontime_to_timeasix[code] = session;
            }
        }


        /// <summary>
        /// 根据市场和code获取交易session缓存
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public string GetAuctiontimeSession(Security code)
        {
            lock (_sync)
            {
                return autiontime_to_timeasix.ContainsKey(code) ? autiontime_to_timeasix[code] : string.Empty;
            }
        }
        /// <summary>
        /// 根据code和session设置时间轴
        /// </summary>
        /// <param name="code"></param>
        /// <param name="session"></param>
        public void SetAuctiontimeSession(Security code, string session)
        {
            lock (_sync)
            {
                autiontime_to_timeasix[code] = session;
            }
        }
        /// <summary>
        /// 根据code和session设置时间轴
        /// </summary>
        /// <param name="code"></param>
        /// <param name="session"></param>
        private void SetBeforeAfterSession(Security code, string session)
        {
            lock (_sync)
            {
                Before_After_timeasix[code] = session;
            }
        }
        /// <summary>
        /// 获取前后交易数据
        /// </summary>
        /// <param name="code"></param>
        public string GetBeforeAfterSession(Security code)
        {
            lock (_sync)
            {
                return Before_After_timeasix.ContainsKey(code) ? Before_After_timeasix[code] : string.Empty;
            }
        }
        /// <summary>
        /// 获取上一个交易日
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public async Task<string> GetPreTradeDate(Security code)
        {
            // A cached trade date stored by SaveData skips the service request entirely.
            string tradeDateString = GetTradeDate(code);
            if (String.IsNullOrEmpty(tradeDateString))
            {
                //请求服务
                var jsRequest = JsonSerializer.Serialize(new TradeDateRequestInfo(code));
                var rspRequest = await DataCenterService.Instance.InvokeRequest(jsRequest);
                var rspDataReq = rspRequest as Garnonex.DataAccessImpl.Instructure.request.DataResponse;
                // Only a DataResponse reply is read. Any other reply type leaves the empty string
                // as the result.
                if (rspDataReq != null)
                {
                    // JsonSerializer.Deserialize throws on malformed JSON, and nothing here
                    // catches it, so such a reply surfaces as an exception to the awaiting caller.
                    var jo = JsonSerializer.Deserialize<TradeDateValues>(rspDataReq.JSonString);
                    if (jo == null || jo.ResultList == null)
                    {
                        return tradeDateString;
                    }
                    foreach (var tradeIteam in jo.ResultList)
                    {
                        // Each entry is rebuilt as a Security and compared with the requested one;
                        // when several match, the last one wins. The fetched date is returned but
                        // not cached, so the next call asks the service again.
                        Security Tempcode = Security.FromString(Market.ParseFromOldID(tradeIteam.Market), tradeIteam.Code);
                        if (Tempcode != code)
                        {
                            continue;
                        }
                        tradeDateString = tradeIteam.data.ToString();
                    }
                }
            }
            return tradeDateString;
        }
        /// <summary>
        /// 根据code获取交易日缓存
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public string GetTradeDate(Security code)
        {
            lock (_sync)
            {
                return combinecode_to_tradedate.ContainsKey(code) ? combinecode_to_tradedate[code] : string.Empty;
            }
        }
        /// <summary>
        /// 设置交易日
        /// </summary>
        /// <param name="code"></param>
        /// <param name="session"></param>
        public void SetTradeDate(Security code, string session)
        {
            lock (_sync)
            {
                combinecode_to_tradedate[code] = session;
            }
        }
        /// <summary>
        /// 设置本次时间是新数据
        /// </summary>
        /// <param name="code"></param>
        public void SetNewTime(Security code, bool isNew)
        {
            lock (_sync)
            {
                Market_to_new_time[code.Market] = isNew;
            }
        }
        /// <summary>
        /// 是否新时间
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public bool IsNewTime(Security code)
        {
            lock (_sync)
            {
                return Market_to_new_time.ContainsKey(code.Market) ? Market_to_new_time[code.Market] : false;
            }
        }
        /// <summary>
        /// 获取交易时段, 国外时间会进行转换
        /// </summary>
        /// <param name="security"></param>
        /// <param name="showExchangeTime"></param>
        /// <returns></returns>
        public TradeTimeSpanCollection GetTradeTime(Security security, bool showExchangeTime = false)
        {
            string tradeTimeString = GetSession(security);
            if (security.Market != null && !string.IsNullOrWhiteSpace(tradeTimeString))
            {
                return null;
            }
            return null;
        }
        /// <summary>
        /// 获取集合竞价或优先交易时间
        /// </summary>
        /// <param name="sec"></param>
        /// <param name="isClose"></param>
        /// <returns></returns>
        public TradeTimeSpan GetAuctionTimeSpan(Security sec, bool isClose = false)
        {

            // Reads the raw auction string, not the converted one. With nothing stored, Split
            // yields a single empty item and the method returns null.
            var strs = GetNativeAuctiontimeSession(sec).Split(',');
            // Items 0 and 1 give the opening window and items 2 and 3 the closing one, each parsed
            // as a number and treated as a Unix timestamp. With two items and isClose true, both
            // checks fail and null is returned.
            if (strs.Length > 1 && !isClose)
            {
                DateTime start = PrivotecHelper.UnixTimeStampToDateTime((long)strs[0].ValueAsDouble());
                DateTime end = PrivotecHelper.UnixTimeStampToDateTime((long)strs[1].ValueAsDouble());

                return new TradeTimeSpan(start, end);
            }
            else if (strs.Length > 3 & isClose)
            {
                DateTime start = PrivotecHelper.UnixTimeStampToDateTime((long)strs[2].ValueAsDouble());
                DateTime end = PrivotecHelper.UnixTimeStampToDateTime((long)strs[3].ValueAsDouble());

                return new TradeTimeSpan(start, end);
            }
            
            return null;
        }

    }
}
