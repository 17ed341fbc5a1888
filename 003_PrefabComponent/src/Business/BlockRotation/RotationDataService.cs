/*
 * Serves hot blocks per day as a comparison table. RequestRotationDataAsync fills the days and
 * raises OnDataUpdated with null. Rankings gives one row per rank, holding each day's block.
 * GetComparisonTableCellData turns one block into a cell's text and colour. The request,
 * subscribe, start and stop hooks do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PrefabComponent.Util;
using Privotec.Context;
using Privotec.Core;
using Privotec.DataModel.Business;
using Privotec.Table.ComparisonTable;
using Privotec.UI;

namespace PrefabComponent.Business.BlockRotation
{
    /// <summary>
    /// Feeds the rotation table: a column per trade date of the hot-block list, a row per rank
    /// (the top ranks, then the bottom ones), each cell the block's name and its value of the
    /// sort field (RotationCellData).
    /// </summary>
    public class RotationDataService : IComparisonTableRequestService
    {
        /// <summary>
        /// One entry per trade date. Columns follow this order, and rows follow each day's
        /// HotBlockInfo order.
        /// </summary>
        private List<HotspotsBlock> _days = new List<HotspotsBlock>();
        /// <summary>
        /// The sort field of the last finished request; it picks how cell values are formatted and
        /// coloured.
        /// </summary>
        private SortFieldMenuViewModel _sortField;

        /// <summary>
        /// Asks for the top ranks and, when bottomCount is not zero, the bottom ranks of each day;
        /// the columns are replaced once both answers are in.
        /// </summary>
        public async Task RequestRotationDataAsync(string type, SortFieldMenuViewModel sortField, int topCount, int bottomCount)
        {
            var topTask = BlockRotationDataModel.RequestHotBlockAsync(type, sortField.Field, topCount);
            var bottomTask = BlockRotationDataModel.RequestHotBlockAsync(type, sortField.Field, bottomCount);
            // The two requests run at once; both must finish before the bottom blocks are
            // appended.
            await Task.WhenAll(topTask, bottomTask);
            var bottomDays = (await bottomTask).ToDictionary(d => d.Date);
            foreach (var day in await topTask)
            {
                // A top day with no bottom day of the same date keeps only its top blocks. Bottom
                // days with no matching top day are dropped.
                if (bottomDays.TryGetValue(day.Date, out var bottom))
                {
                    day.HotBlockInfo.AddRange(bottom.HotBlockInfo);
                }
            }
            _sortField = sortField;
            // The awaited list is the one whose days were extended above, so the merged blocks are
            // kept.
            _days = await topTask;
            OnDataUpdated?.Invoke(null);
        }

        public List<List<Security>> Rankings
        {
            get
            {
                // The longest day sets the row count, and shorter days give null past their end.
                // For example, days with 5 and 3 blocks give 5 rows, and rows 3 and 4 hold null in
                // the second column.
                var rowCount = _days.Count == 0 ? 0 : _days.Max(d => d.HotBlockInfo.Count);
                if (rowCount == 0)
                {
                    return null;
                }
                return Enumerable.Range(0, rowCount)
                    .Select(row => _days.Select(d => row < d.HotBlockInfo.Count ? d.HotBlockInfo[row].Security : null).ToList())
                    .ToList();
            }
        }

        public event Action<Dictionary<(int column, int row), string>> OnDataUpdated;

        public Task DoRequestData(IEnumerable<Security> securities)
        {
            return Task.CompletedTask;
        }

        public void DoSubscribe(IEnumerable<Security> securities)
        {
        }

        public void UnSubscribe()
        {
        }

        public IComparisonTableCellData GetComparisonTableCellData(Security security, string animationBrushKey, int i, int j)
        {
            // i is the row and j the day column; out-of-range cells get RankFrequencyDataService's
            // empty cell.
            if (j < 0 || j >= _days.Count || i < 0 || i >= _days[j].HotBlockInfo.Count)
            {
                return RankFrequencyDataService.CreateEmptyCellData();
            }
            var block = _days[j].HotBlockInfo[i];
            var schemes = PrivotecContextHelper.PrivotecContext?.GetInterface<IDisplaySchemeManager>();
            var field = _sortField?.SortField;
            // Before any sort field is set, the value is keyed by rise percentage.
            var fieldsData = new Dictionary<Field, object> { [field ?? QuoteFields.rise_percentage] = block.Value };
            // A null value shows "--". Without a scheme manager, or when it returns no text, the
            // value's own ToString is used.
            var text = block.Value == null ? "--" : schemes?.FieldTextConverter.GetText(security, field, block.Value, _sortField?.ValueFormat, fieldsData) ?? block.Value.Value.ToString();
            return new RotationCellData
            {
                AnimationBrushKey = animationBrushKey,
                BlockName = new ComparisonCellTextData { Text = block.Name, Foreground = BrushKeys.C2 },
                FieldValue = new List<ComparisonCellTextData>
                {
                    new ComparisonCellTextData { Text = text, Foreground = schemes?.ColorKeyConverter.GetColor(security, field, _sortField?.ColorFormat, fieldsData) },
                },
            };
        }

        public void Start()
        {
        }

        public void Stop()
        {
        }
    }
}
