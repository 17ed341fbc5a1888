/*
 * Extension predicates that classify a Security by its market or by membership in cached block
 * lists. A block-list check reads a Dictionary<Market, List<Code>> from CacheHelper under a Blocks
 * key, looks up the security's market and tests whether its code is in that market's list. A
 * missing cache entry, a missing market or a caught exception yields false, and the exception is
 * logged. The market checks compare security.Market with fixed Markets values or
 * MarketTypeExtension groups, and some of them first reject null or bad securities through
 * Security.IsNullOrBad.
 */
using Privotec.Core;
using Privotec.Core.Protocols;
using Privotec.DataModel.Business;
using Privotec.Util;
using System;
using System.Collections.Generic;

namespace Privotec.Sdk
{
    public static class SeurityExtension
    {
        /// <summary>
        /// 判断是否是融资融券股票
        /// </summary>
        /// <see cref="Privotec.DataModel.Business.Blocks.rzrq_fund"/>
        /// <see cref="Privotec.DataModel.Business.Blocks.rzrq"/>
        public static bool IsRzrq(this Security security)
        {
            try
            {
                // Fund markets, as judged by MarketTypeExtension.IsOneOfFund, are looked up in the
                // rzrq_fund block and all other markets in rzrq. A null security throws
                // NullReferenceException here, and the catch turns it into a logged false.
                var dicRzrq = MarketTypeExtension.IsOneOfFund(security.Market) ? CacheHelper.GetCache<Dictionary<Market, List<Code>>>(Blocks.rzrq_fund) : CacheHelper.GetCache<Dictionary<Market, List<Code>>>(Blocks.rzrq);
                if (dicRzrq != null && dicRzrq.TryGetValue(security.Market, out var codes))
                {
                    // List.Contains checks the elements one by one, so the cost grows with the
                    // number of codes for that market; the match uses Code's own equality.
                    return codes.Contains(security.Code);
                }
            }
            catch (Exception e)
            {
                Logger.Error($"融资融券判断报错{Environment.NewLine}{e.ToString()}", true);
            }
            // Reached when the cache has no dictionary, the market has no entry, or an exception
            // was caught.
            return false;
        }

        /// <summary>
        /// 判断是否是两融抵押物
        /// </summary>
        /// <see cref="Privotec.DataModel.Business.Blocks.lgt"/>
        public static bool IsLgt(this Security security)
        {
            try
            {
                // Same lookup pattern as IsRzrq, but every market uses the single lgt block.
                var dic = CacheHelper.GetCache<Dictionary<Market, List<Code>>>(Blocks.lgt);
                if (dic != null && dic.TryGetValue(security.Market, out var codes))
                {
                    return codes.Contains(security.Code);
                }
            }
            catch (Exception e)
            {
                Logger.Error($"融资融券判断报错{Environment.NewLine}{e.ToString()}", true);
            }
            return false;
        }

        /// <summary>
        /// 判断是否是退市整理股票
        /// </summary>
        /// <see cref="Privotec.DataModel.Business.Blocks.sz_t"/>
        public static bool IsSzt(this Security security)
        {
            try
            {
                // Uses the sz_t block and logs its own message on failure.
                var dic = CacheHelper.GetCache<Dictionary<Market, List<Code>>>(Blocks.sz_t);
                if (dic != null && dic.TryGetValue(security.Market, out var codes))
                {
                    return codes.Contains(security.Code);
                }
            }
            catch (Exception e)
            {
                Logger.Error($"退市整理判断报错{Environment.NewLine}{e.ToString()}", true);
            }
            return false;
        }

        /// <summary>
        /// 判断是否是ST板块
        /// </summary>
        /// <see cref="Privotec.DataModel.Business.Blocks.st_block"/>
        public static bool IsStBlock(this Security security)
        {
            try
            {
                // Uses the st_block block with the same cache, market and code lookup as the
                // methods above.
                var dic = CacheHelper.GetCache<Dictionary<Market, List<Code>>>(Blocks.st_block);
                if (dic != null && dic.TryGetValue(security.Market, out var codes))
                {
                    return codes.Contains(security.Code);
                }
            }
            catch (Exception e)
            {
                Logger.Error($"ST板块判断报错{Environment.NewLine}{e.ToString()}", true);
            }
            return false;
        }

        public static bool CanShowKLineReportExport(this Security security)
        {
            // Null or bad securities return false before Market is read.
            if (Security.IsNullOrBad(security))
            {
                return false;
            }
            // Example: a security in a Shanghai stock market passes the first test and the
            // remaining tests are skipped. An index qualifies only when its market equals
            // Markets.ThsIndex.
            return (MarketTypeExtension.IsOneOfShanghaiStock(security.Market) || MarketTypeExtension.IsOneOfShenzhenStock(security.Market) || MarketTypeExtension.IsOneOfNewThreeOrBeiJing(security.Market) || security.Market.Equals(Markets.ThsIndex));
        }

        /// <summary>
        /// 判断是否是沪深京北市场的A股、B股、基金、债券
        /// </summary>
        public static bool IsHSJFundBonds(this Security security)
        {
            // This method does no null check, so a null security throws NullReferenceException
            // when Market is read.
            return MarketTypeExtension.IsOneOfShanghaiShenzhenStockA(security.Market) || security.Market.IsOneOf(Markets.ShanghaiFund, Markets.ShenzhenFund) || MarketTypeExtension.IsOneOfStockB(security.Market) || MarketTypeExtension.IsOneofBonds(security.Market) || security.Market.IsOneOf(Markets.USTM);
        }

        /// <summary>
        /// 是否支持蜡烛图状态开关
        /// </summary>
        public static bool IsSupportCandleState(this Security security)
        {
            // Exact match against four fixed markets; no MarketTypeExtension group is consulted.
            return security.Market.IsOneOf(Markets.ShanghaiRisk, Markets.ShanghaiStockA, Markets.ShenzhenStockA, Markets.USTM);
        }

        /// <summary>
        /// 判断是否是沪深京北市场的A股、B股
        /// </summary>
        public static bool IsHSJStock(this Security security)
        {
            return security.Market.IsOneOf(Markets.ShanghaiStockA, Markets.ShenzhenStockA) || MarketTypeExtension.IsOneOfStockB(security.Market) || security.Market.IsOneOf(Markets.USTM);
        }

        /// <summary>
        /// 判断是否是沪深京北市场的A股
        /// </summary>
        public static bool IsHSJStockA(this Security security)
        {
            // The && short-circuits, so Market is read only after IsNullOrBad returns false.
            return !Security.IsNullOrBad(security) && (MarketTypeExtension.IsOneOfShanghaiShenzhenStockA(security.Market) || security.Market.IsOneOf(Markets.USTM));
        }

        public static bool IsMaketIndex(this Security security)
        {
            // True only for a valid security whose market is one of the ten listed index markets.
            return !Security.IsNullOrBad(security) && security.Market.IsOneOf(Markets.HongkongIndex, Markets.ShanghaiIndex, Markets.ShenzhenIndex, Markets.ThsIndex, Markets.UsaIndex, Markets.ThsTreeIndustry, Markets.USKI, Markets.UZKI, Markets.UZZI, Markets.NewThreeBoardIndex);
        }
    }
}
