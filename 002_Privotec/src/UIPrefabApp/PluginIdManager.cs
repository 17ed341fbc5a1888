/*
 * Holds fixed lists of plugin identifier strings in four named groups, as plain strings with no
 * validation.
 */
namespace UIPrefabApp
{
    public static class PluginIdManager
    {
        /// <summary>
        /// Each property is getter-only with an initializer, so every read returns the same array
        /// instance, created when the type is initialized.
        /// </summary>
        public static string[] GeGuBaoJiaPlugins { get; } = { "NewBidAskBoardMT", "KeyStatisticsMT", "TradingHistoryMT",
            "TradingDetailsMT", "WeituoDetailMTPluginMT", "CapitalFlowMT", "FinanceNetBuyMT", "BalanceDataAnalysisMT",
            "FinanceNetSellMT", "SellingShortDataAnalysisMT", "LgtMoneyDataAnalysisMT", "LgtCumulativeDataAnalysisMT",
            "AuctionDataMTPluginMT" };

        public static string[] MarketIndexDataPlugins { get; } = { "MarketCloudMapMT", "IndexHeatmapMT", "MarketVolatilityMT",
             "FlashNewsMT", "LimitupIntensityMT", "MassiveGainOrLossMT", "IndustryStyleMT" };

        public static string[] GeGuXinXiBoxPlugins { get; } = { "PerformanceTrendMT", "FinancePageMT",
             "ShareHoldInformationMT", "LimitupGeneMT", "MiniChartGroupMT", "IntelligentDiagnosisMT" };

        public static string[] TongYongGongJuBoxPlugins { get; } = { "FavoriteBlockMT", "AllASharesMT",
             "HotBlockMT", "SummaryRankMT", "PopularRankingMT", "WatchAssistMT", "BlockIntroductionMT",
             "AuctionMonitorMTPluginMT" };
    }
}
