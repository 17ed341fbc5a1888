/*
 * Fetches two rank-frequency block lists for one type, field and day window at the same time and
 * merges them into a single list of rows. It tags the top three frequency tiers in each list with
 * background brush keys and serves the rows to a comparison table as one column.
 * RequestRankFrequencyDataAsync must run first, because Rankings, DoRequestData and
 * GetComparisonTableCellData all read the block list it fills. Start and Stop attach and detach
 * handlers for self-stock and mark changes. Each handler raises OnDataUpdated with null when a
 * changed security is among the shown blocks.
 */
using Privotec.Context;
using Privotec.Core;
using Privotec.DataModel.Business;
using Privotec.Table.ComparisonTable;
using Privotec.UI;

using PrefabComponent.Util;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PrefabComponent.Business.BlockRotation
{
    public class RankFrequencyDataService : IComparisonTableRequestService
    {
        /// <summary>
        /// Holds the top blocks followed by the bottom blocks, and row index i in
        /// GetComparisonTableCellData reads entry i of this list.
        /// </summary>
        private readonly List<BlockRankFrequency> _rankFrequencyBlocks = [];
        public List<int> RankList { get; set; } = [];

        public RankFrequencyDataService()
        {
        }

        /// <summary>
        /// The two requests differ only in the count passed, so they are started together and
        /// awaited with WhenAll. The later awaits just read the finished results.
        /// </summary>
        private static async Task<(List<BlockRankFrequency> topBlocks, List<BlockRankFrequency> bottomBlocks)> GetRankDataAsync(string type, string field, int days, int topCount, int bottomCount)
        {
            var topTask = BlockRotationDataModel.RequestRankFrequencyAsync(type, field, days, topCount);
            var bottomTask = BlockRotationDataModel.RequestRankFrequencyAsync(type, field, days, bottomCount);
            await Task.WhenAll([topTask, bottomTask]);
            var topBlocks = await topTask;
            var bottomBlocks = await bottomTask;
            return (topBlocks, bottomBlocks);
        }

        private static readonly List<string> TopThreeBackground = [BrushKeys.Red5, BrushKeys.Red4, BrushKeys.Yellow4];
        private static readonly List<string> BottomThreeBackground = [BrushKeys.Green4, BrushKeys.Green3, BrushKeys.Cyan4];

        /// <summary>
        /// Groups blocks by RankFrequency, highest first, and gives every block in group n key n,
        /// so tied frequencies share a colour. For frequencies 5,5,3,2,1, both 5s get key 0, 3 gets
        /// key 1 and 2 gets key 2, while 1 keeps whatever key it already had.
        /// </summary>
        private static void ApplyBackgroundKeys(List<BlockRankFrequency> blocks, IReadOnlyList<string> backgoundKeys)
        {
            var rankGroups = blocks.GroupBy(rankItem => rankItem.RankFrequency)
                                   .OrderByDescending(rankItem => rankItem.Key)
                                   .Take(3)
                                   .ToList();

            // Stops at the smaller of the group count and the key count, so lists with fewer than
            // three distinct frequencies colour only those they have.
            for (var index = 0; index < rankGroups.Count && index < backgoundKeys.Count; index++)
            {
                foreach (var rankItem in rankGroups[index])
                {
                    rankItem.BackgroundKey = backgoundKeys[index];
                }
            }
        }

        private void ProcessTopRanks(List<BlockRankFrequency> rankTopBlocks, List<int> rankList)
        {
            if (rankTopBlocks is null || !rankTopBlocks.Any())
            {
                return;
            }
            // Sorts in place by ascending rank number, so both the rows and RankList follow that
            // order.
            rankTopBlocks.Sort((x, y) => x.RankNumber.CompareTo(y.RankNumber));
            rankList.AddRange(rankTopBlocks.Select(item => item.RankNumber));
            ApplyBackgroundKeys(rankTopBlocks, TopThreeBackground);
            _rankFrequencyBlocks.AddRange(rankTopBlocks);
        }

        private void ProcessBottomRanks(List<BlockRankFrequency> bottomTopBlocks, List<int> rankList)
        {
            if (bottomTopBlocks is null || !bottomTopBlocks.Any())
            {
                return;
            }
            // Sorts in place by descending rank number, so these rows come after the top rows in
            // reverse rank order.
            bottomTopBlocks.Sort((x, y) => y.RankNumber.CompareTo(x.RankNumber));
            // RankList receives the bottom rank numbers in the same descending order as the rows.
            rankList.AddRange(bottomTopBlocks.OrderByDescending(item => item.RankNumber).Select(item => item.RankNumber));
            ApplyBackgroundKeys(bottomTopBlocks, BottomThreeBackground);
            _rankFrequencyBlocks.AddRange(bottomTopBlocks);
        }

        public async Task RequestRankFrequencyDataAsync(string type, string field, int days, int topCount, int bottomCount)
        {
            var (rankTopBlocks, bottomTopBlocks) = await GetRankDataAsync(type, field, days, topCount, bottomCount);
            // Clearing happens only after both requests finish. If a request throws, the previous
            // blocks and RankList stay as they were.
            _rankFrequencyBlocks.Clear();
            // Pre-sizes the list for both result sets, and a null result counts as zero.
            var rankList = new List<int>((rankTopBlocks?.Count ?? 0) + (bottomTopBlocks?.Count ?? 0));
            ProcessTopRanks(rankTopBlocks, rankList);
            ProcessBottomRanks(bottomTopBlocks, rankList);
            // Replaces RankList rather than appending, so each request yields a fresh list.
            RankList = rankList;
        }

        /// <summary>
        /// Wraps each block's security in its own one-item row, in block order. It returns null
        /// rather than an empty list when there are no blocks.
        /// </summary>
        public List<List<Security>> Rankings
        {
            get
            {
                if (_rankFrequencyBlocks?.Any() != true)
                {
                    return null;
                }
                return _rankFrequencyBlocks.Select(item => new List<Security> { item.Security }).ToList();
            }
        }
        /// <summary>
        /// Ignores the given securities and only signals a refresh, with a null payload, when
        /// blocks are loaded.
        /// </summary>
        public async Task DoRequestData(IEnumerable<Security> securities)
        {
            if (_rankFrequencyBlocks is null || !_rankFrequencyBlocks.Any())
            {
                return;
            }
            OnDataUpdated?.Invoke(null);
        }

        public event Action<Dictionary<(int column, int row), string>> OnDataUpdated;

        public void DoSubscribe(IEnumerable<Security> securities)
        {
        }

        public void UnSubscribe()
        {
        }

        public IComparisonTableCellData GetComparisonTableCellData(Security security, string animationBrushKey, int i, int j)
        {
            // Only column 0 carries content. Any other column, or a row index outside the block
            // list, gets the placeholder cell.
            if (j != 0 || i >= _rankFrequencyBlocks.Count || i < 0)
            {
                return CreateEmptyCellData();
            }
            return CreateRankFrequencyCellData(security, animationBrushKey, _rankFrequencyBlocks[i]);
        }

        public static IComparisonTableCellData CreateEmptyCellData()
            => new ComparisonCellTextData { Text = "--", Foreground = BrushKeys.C2 };

        private static IComparisonTableCellData CreateRankFrequencyCellData(Security security, string animationBrushKey, BlockRankFrequency rankData)
        {
            var displaySchemeManager = PrivotecContextHelper.PrivotecContext?.GetInterface<IDisplaySchemeManager>();
            var nFlagDictionary = new Dictionary<Field, object> { [QuoteFields.m_nflag] = rankData.RankFrequency };
            var blockNameDictionary = new Dictionary<Field, object> { [QuoteFields.security_name] = rankData.Name };
            // Text comes from the display scheme manager, so it is null when no manager is
            // available from the context.
            var strRankFrequency = displaySchemeManager?.FieldTextConverter.GetText(security, QuoteFields.m_nflag, rankData.RankFrequency, "text", nFlagDictionary);
            // Only real converted text is wrapped in the localized template, while null or "--"
            // passes through unchanged.
            if (strRankFrequency is not null and not "--")
            {
                strRankFrequency = string.Format(Theme.Strings["BlockRotation.RankFrequency"], strRankFrequency);
            }
            return new RankFrequencyCellData
            {
                BlockName = new ComparisonCellTextData
                {
                    Text = displaySchemeManager?.FieldTextConverter.GetText(security, QuoteFields.security_name, rankData.Name, "text", blockNameDictionary),
                    Foreground = displaySchemeManager?.ColorKeyConverter.GetColor(security, QuoteFields.security_name, "code_name", blockNameDictionary),
                },
                RankFrequency = new ComparisonCellTextData
                {
                    Text = strRankFrequency,
                    Foreground = BrushKeys.Gray9,
                    FontSize = 12,
                },
                RankFrequencyBackground = rankData.BackgroundKey,
            };
        }

        public void Clear()
        {
            _rankFrequencyBlocks?.Clear();
        }

        public void Start()
        {
            // Each handler is removed before it is added, so calling Start more than once never
            // attaches it twice.
            var selfStockManager = PrivotecContextHelper.PrivotecContext?.GetInterface<ISelfStockManager>();
            if (selfStockManager is not null)
            {
                selfStockManager.OnSecurityChanged -= OnSelfSecurityChanged;
                selfStockManager.OnSecurityChanged += OnSelfSecurityChanged;
            }
            var markManager = PrivotecContextHelper.PrivotecContext?.GetInterface<IMarkManager>();
            if (markManager is not null)
            {
                markManager.MarkChanged -= OnMarkChanged;
                markManager.MarkChanged += OnMarkChanged;
            }
        }

        private void OnMarkChanged(IReadOnlyList<Security> securities)
        {
            // Refreshes only when at least one changed security appears in a displayed row.
            if (securities?.Any() == true && Rankings?.Any(inner => inner.Intersect(securities).Any()) == true)
            {
                OnDataUpdated?.Invoke(null);
            }
        }

        public void Stop()
        {
            // Mirrors Start by detaching the same handlers from the same context interfaces.
            var selfStockManager = PrivotecContextHelper.PrivotecContext?.GetInterface<ISelfStockManager>();
            if (selfStockManager is not null)
            {
                selfStockManager.OnSecurityChanged -= OnSelfSecurityChanged;
            }
            var markManager = PrivotecContextHelper.PrivotecContext?.GetInterface<IMarkManager>();
            if (markManager is not null)
            {
                markManager.MarkChanged -= OnMarkChanged;
            }
        }

        private void OnSelfSecurityChanged(object sender, IEnumerable<Security> addSecurities, IEnumerable<Security> removeSecurities)
        {
            // Added securities are checked first. When they match, the removed ones are not
            // checked, so one change raises at most one event.
            if (addSecurities?.Any() == true && Rankings?.Any(inner => inner.Intersect(addSecurities).Any()) == true)
            {
                OnDataUpdated?.Invoke(null);
            }
            else if (removeSecurities?.Any() == true && Rankings?.Any(inner => inner.Intersect(removeSecurities).Any()) == true)
            {
                OnDataUpdated?.Invoke(null);
            }
        }
    }
}
