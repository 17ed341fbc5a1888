/*
 * Holds time zone and daylight lookup tables that several Channel objects share through the static
 * instance. get_time_zone and get_time_daylights each take the private _sync lock while reading,
 * and return -28800 or false when a Security is absent. Nothing in this class fills the
 * collections, which are public fields.
 */
using System;
using System.Collections.Generic;
using Privotec.DataModel.Business;


namespace Privotec.Core {

    /// <summary>
    /// 记录需要跨Channel对象使用的共用数据，需要线程安全
    /// </summary>
    public class PublicDictionary {
        public Dictionary<Security, int> combinecode_to_time_zone = new Dictionary<Security, int>();
        public Dictionary<Market, int> market_to_time_zone = new Dictionary<Market, int>();
        public Dictionary<Security, string> combinecode_to_time_zone_string = new Dictionary<Security, string>();
        public List<Market> market_to_daylight = new List<Market>();
        public List<Security> combinecode_to_daylight = new List<Security>();
        private Object _sync = new Object();
        private List<Market> multiMarkets = new List<Market>() { Markets.foreign_exchange, Markets.ZhengZhouFutures, Markets.ForeignFutures, Markets.PreciousMetal ,Markets.ForeignFutures, Markets.DaLianFutures, Markets.ShangHaiFutures, Markets.ZhengZhouFutures, Markets.UsaIndex, Markets.IndexFuture, Markets.UCTF, Markets.UNXF, Markets.UCXF, Markets.UMEF };
        /// <summary>
        /// ConvertTimeArgBuilder reads this single shared object, but the public constructor still
        /// allows separate instances with their own empty tables.
        /// </summary>
        public static PublicDictionary instance = new PublicDictionary();

        public PublicDictionary() {
        }

        public int get_time_zone(Security code) {
            lock (_sync) {
                if (combinecode_to_time_zone.ContainsKey(code)) {
                    return combinecode_to_time_zone[code];
                }
            }
            // Reached when the Security has no entry, after the lock has been released.
            return -28800;
        }


        public bool get_time_daylights(Security code) {
            lock (_sync) {
                if (combinecode_to_daylight.IndexOf(code) >= 0) {
                    return true;
                }
            }
            return false;
        }
    }
}
