/*
 * Defines the fixed option sets for the block-rotation menus (rank period, sort field, rank range
 * and block type) as static lists of view models that share HeaderKey and CbasContent from a
 * common base class. Each list has a lookup that scans it in order for an exact, case-sensitive
 * HeaderKey match and returns the first hit, or null when no entry matches. Callers that hold only
 * a HeaderKey string use the lookup to recover the full entry with its enum, day count, field code
 * or range limits.
 */
using Privotec.Core;
using PrefabComponent.Business.BlockRotation;
using PrefabComponent.UI.BlockRotation;
using System;
using System.Collections.Generic;
using System.Linq;
namespace PrefabComponent.Business.BlockRotation
{
    /// <summary>
    /// Common base for every menu entry; the lookups match on HeaderKey, so within each list it
    /// serves as the entry's identity.
    /// </summary>
    public class BlockRotationMenuViewModel
    {
        public string HeaderKey { get; set; }
        public string CbasContent { get; set; }

    }

    public class BlockRotationMenuConfig
    {
        /// <summary>
        /// Each entry ties a period enum to its length in days, e.g. TenDays carries Days = 10; the
        /// HeaderKeys in this list are distinct, so each resolves to exactly one entry.
        /// </summary>
        public static readonly List<RankPeriodMenuViewModel> RankPeriodMenuConfigs = new List<RankPeriodMenuViewModel>
        {
            new RankPeriodMenuViewModel { HeaderKey = "BlockRotation.FiveDay",Days=5, RankPeriod = BlockRotationRankPeriod.FiveDays ,CbasContent="5日榜"},
            new RankPeriodMenuViewModel { HeaderKey = "BlockRotation.TenDay",Days=10, RankPeriod = BlockRotationRankPeriod.TenDays ,CbasContent="10日榜"},
            new RankPeriodMenuViewModel { HeaderKey = "BlockRotation.TwentyDay",Days=20, RankPeriod = BlockRotationRankPeriod.TwentyDays ,CbasContent="20日榜"},
            new RankPeriodMenuViewModel { HeaderKey = "BlockRotation.ThirdtyDay",Days=30, RankPeriod = BlockRotationRankPeriod.ThirdtyDays ,CbasContent="30日榜"},
        };

        /// <summary>
        /// Two entries share QuoteFields.rise_percentage as SortField and differ only in Field
        /// ("zf" vs "zf5") and labels, so SortField alone does not identify an entry here;
        /// HeaderKey does.
        /// </summary>
        public static readonly List<SortFieldMenuViewModel> SortFieldMenuConfigs = new List<SortFieldMenuViewModel>
        {
            new SortFieldMenuViewModel { HeaderKey = "QuoteFields.RisePercent",Field="zf", ValueFormat = "brand_percentage", ColorFormat = "rise_fall_by_zero", SortField = Privotec.DataModel.Business.QuoteFields.rise_percentage ,CbasContent="涨幅"},
            new SortFieldMenuViewModel { HeaderKey = "QuoteFields.FiveDayRisePercent",Field="zf5", ValueFormat = "brand_percentage", ColorFormat = "rise_fall_by_zero", SortField = Privotec.DataModel.Business.QuoteFields.rise_percentage,CbasContent="5日涨幅" },
            new SortFieldMenuViewModel { HeaderKey = "QuoteFields.NumRatio",Field="numRatio", ValueFormat = "text", ColorFormat = "macro", SortField = Privotec.DataModel.Business.QuoteFields.rise_count ,CbasContent="涨跌比"},
            new SortFieldMenuViewModel { HeaderKey = "QuoteFields.LimitUpCount",Field="riseLimCnt", ValueFormat = "text", ColorFormat = "macro", SortField = Privotec.DataModel.Business.QuoteFields.m_nflag ,CbasContent="涨停家数"},
            new SortFieldMenuViewModel { HeaderKey  = "QuoteFields.DDEMoney",Field="zljlr", ValueFormat = "plus_unit_int", ColorFormat = "rise_fall_by_zero", SortField = Privotec.DataModel.Business.QuoteFields.DDE_MONEY ,CbasContent="主力净额"},
            new SortFieldMenuViewModel { HeaderKey = "QuoteFields.TransactionAmount",Field="cjje", ValueFormat = "number", ColorFormat = "macro", SortField = Privotec.DataModel.Business.QuoteFields.transaction_amount ,CbasContent="成交额"},

        };
        /// <summary>
        /// Linear scan using ordinal string equality; a null or unknown itemName matches nothing
        /// and yields null, so callers must check the result before using it.
        /// </summary>
        public static RankPeriodMenuViewModel GetRankPeriodByName(string itemName)
        {
            return RankPeriodMenuConfigs.Where(r => r.HeaderKey == itemName).FirstOrDefault();
        }

        /// <summary>
        /// Same rule as GetRankPeriodByName: first exact HeaderKey match, otherwise null.
        /// </summary>
        public static SortFieldMenuViewModel GetSortFieldByName(string itemName)
        {
            return SortFieldMenuConfigs.Where(r => r.HeaderKey == itemName).FirstOrDefault();
        }

        /// <summary>
        /// Only AroundTen sets BottomCount (-10); every other entry leaves it at the int default of
        /// 0, and TopCount gives the top-N size, e.g. TopFifteen gives 15.
        /// </summary>
        public static readonly List<RankRangeMenuViewModel> RankRangeMenuConfigs = new List<RankRangeMenuViewModel>
        {
            new RankRangeMenuViewModel { HeaderKey = "BlockRotation.AroundTen",TopCount = 10, BottomCount  = -10 , RankRange = BlockRotationRankRange.AroundTen,CbasContent="前后10名" },
            new RankRangeMenuViewModel { HeaderKey = "BlockRotation.TopTen",TopCount = 10, RankRange = BlockRotationRankRange.TopTen,CbasContent="前10名"  },
            new RankRangeMenuViewModel { HeaderKey = "BlockRotation.TopFifteen",TopCount = 15,RankRange = BlockRotationRankRange.TopFifteen ,CbasContent="前15名"},
            new RankRangeMenuViewModel { HeaderKey = "BlockRotation.TopTwenty",TopCount = 20,RankRange = BlockRotationRankRange.TopTwenty ,CbasContent="前20名"},
            new RankRangeMenuViewModel { HeaderKey = "BlockRotation.TopThirdty",TopCount = 30, RankRange = BlockRotationRankRange.TopThirdty ,CbasContent="前30名"},
            new RankRangeMenuViewModel { HeaderKey = "BlockRotation.TopFifty",TopCount =50, RankRange = BlockRotationRankRange.TopFifty ,CbasContent="前50名"},
        };

        /// <summary>
        /// Returns null for an unmatched name, like the other lookups.
        /// </summary>
        public static RankRangeMenuViewModel GetRankRangeByName(string itemName)
        {
            return RankRangeMenuConfigs.Where(r => r.HeaderKey == itemName).FirstOrDefault();
        }
        /// <summary>
        /// Unlike the other three lists this field is not readonly, so the list reference itself
        /// can be reassigned, and GetBlockByName reads whichever list is assigned at the time of
        /// the call.
        /// </summary>
        public static List<BlockMenuViewModel> BlockTypeMenuConfigs = new List<BlockMenuViewModel>
        {
            new BlockMenuViewModel { HeaderKey = "BlockRotation.ThsIndex",Type="all_level_2", Block = BlockRotationBlockType.ThsIndex ,CbasContent="同花顺指数"},
            new BlockMenuViewModel { HeaderKey = "BlockRotation.IndustryIndex",Type="industry_level_2" , Block = BlockRotationBlockType.IndustryIndex ,CbasContent="行业指数"},
            new BlockMenuViewModel { HeaderKey = "BlockRotation.ConceptionIndex",Type="con_all" ,  Block = BlockRotationBlockType.ConceptionIndex ,CbasContent="概念指数"},
            new BlockMenuViewModel { HeaderKey = "BlockRotation.RegionIndex",Type="zone_all" , Block = BlockRotationBlockType.RegionIndex ,CbasContent="地域指数"},
        };

        public static BlockMenuViewModel GetBlockByName(string itemName)
        {
            return BlockTypeMenuConfigs.Where(r => r.HeaderKey == itemName).FirstOrDefault();
        }
    }
    public class RankPeriodMenuViewModel: BlockRotationMenuViewModel
    {
        /// <summary>
        /// Set alongside Days in each config entry; neither value is computed from the other.
        /// </summary>
        public BlockRotationRankPeriod RankPeriod { get; set; }
        public int Days { get; set; } // 排名周期

    }
    public class SortFieldMenuViewModel : BlockRotationMenuViewModel
    {
        public QuoteField SortField { get; set; }
        /// <summary>
        /// Holds string format keys such as "brand_percentage" or "text" copied from the config
        /// list; nothing in this class interprets them.
        /// </summary>
        public string ValueFormat { get; set; }
        public string ColorFormat { get; set; }
        /// <summary>
        /// String data code per entry, e.g. "cjje" for the transaction-amount entry.
        /// </summary>
        public string Field { get; set; }
    }
    public class RankRangeMenuViewModel: BlockRotationMenuViewModel
    {
        public BlockRotationRankRange RankRange { get; set; }
        public int TopCount { get; set; }
        /// <summary>
        /// Negative only for the AroundTen entry; entries that omit it get 0.
        /// </summary>
        public int BottomCount { get; set; }

    }
    public class BlockMenuViewModel: BlockRotationMenuViewModel
    {
        public BlockRotationBlockType Block { get; set; }
        /// <summary>
        /// String category code per entry, e.g. "industry_level_2" for IndustryIndex.
        /// </summary>
        public string Type { get; set; }
    }
}
