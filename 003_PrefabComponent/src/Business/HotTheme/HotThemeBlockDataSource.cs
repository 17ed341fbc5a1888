/*
 * Feeds a virtualized table with theme-block rows. It fetches the block list for the current theme
 * key from a service, turns each block into a model, sorts the models by the chosen column, and
 * keeps the sorted list under a lock. It then raises DataChanged with rows built in advance.
 * StartDataFeed needs GetVisibleRow and a non-empty ThemeKey first; it loads once, subscribes to
 * self-stock changes and registers with a global timer, whose callback fetches again only during
 * auction or trading time. Each new fetch or sort cancels the token of the previous one, so only
 * the latest result is published, and StopDataFeed clears the data and undoes both registrations.
 */
using Privotec.Context;
using Privotec.Core;
using Privotec.DataModel.Business;
using Privotec.Table.Core.DataSources;
using Privotec.Table.Core.Table.Sorting;
using Privotec.Table.Core.ViewModels.Data;
using Privotec.UI;
using PrefabComponent.Business.HotTheme.Model;
using PrefabComponent.Business.HotTheme.Service;
using PrefabComponent.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PrefabComponent.Business.HotTheme
{
    internal class HotThemeBlockDataSource : ITableDataSource, ITimerCallBackSettable
    {
        
        public event EventHandler<DataChangedEventArgs>? DataChanged;
        /// <summary>
        /// Models in display order. Each fetch replaces the whole list, ApplySort reorders it in
        /// place, and GetData reads it by row position.
        /// </summary>
        private List<HotThemeBlockModel> _dataCache = new List<HotThemeBlockModel>();
        private int _totalCount;
        /// <summary>
        /// Token of the latest fetch. LoadInitData and the timer callback cancel it before starting
        /// another fetch, so an older, slower fetch ends without publishing.
        /// </summary>
        private CancellationTokenSource? _currentCts;
        /// <summary>
        /// Kept apart from _currentCts so a new sort cancels only an earlier sort and never a
        /// running fetch.
        /// </summary>
        private CancellationTokenSource? _sortCts;
        /// <summary>
        /// Security list returned with the last fetch; it is stored under the lock and cleared by
        /// StopDataFeed.
        /// </summary>
        private List<Security>? _securities;

        /// <summary>
        /// The default sort is the rise column, descending, which matches the initial order of the
        /// first fetch.
        /// </summary>
        public string SortColumnId { get; set; } = "RisePercent";
        public SortDirection SortDirection { get; set; } = SortDirection.Descending;
        #region 线程锁

        private readonly object _lock = new();

        #endregion

        #region 属性

        /// <summary>
        /// StartDataFeed does nothing while this is null.
        /// </summary>
        public Func<(int VisibleFirstRow, int VisibleLastRow)>? GetVisibleRow { get; set; }

        public int TotalCount
        {
            get
            {
                lock (_lock)
                {
                    return _totalCount;
                }
            }
            set
            {
                lock (_lock)
                {
                    if (value == _totalCount)
                        return;
                    _totalCount = value;
                }
            }
        }

        #endregion

        public HotThemeBlockDataSource() { }


        #region 获取全部行

        public int GetTotalCount()
            => TotalCount;

        #endregion

        #region 获取列信息

        public IEnumerable<ColumnDescriptor> GetColumnDescriptors()
        {
            return new[]
            {
                new ColumnDescriptor { ColumnId = "SubField", DisplayName = "细分领域", DataType = typeof(string) },
                new ColumnDescriptor { ColumnId = "RisePercent",DisplayName = "涨幅", DataType = typeof(double) },
                new ColumnDescriptor { ColumnId = "LimitUpCount", DisplayName = "涨停数", DataType = typeof(double) },
                new ColumnDescriptor { ColumnId = "RiseCount", DisplayName = "涨家数", DataType = typeof(double) },
                new ColumnDescriptor { ColumnId = "DownCount", DisplayName = "跌家数", DataType = typeof(double) },
                new ColumnDescriptor { ColumnId = "BlockType", DisplayName = "细分类型", DataType = typeof(string) },
            };
        }

        #endregion

        #region 获取数据

        /// <summary>
        /// Always returns count rows: real rows for cached positions and placeholder rows carrying
        /// only an Index beyond the cache. With 5 cached items, startIndex 3 and count 4, the first
        /// loop yields real rows 3 and 4, and the second loop starts at Max(5,3)=5 and yields
        /// placeholders 5 and 6.
        /// </summary>
        public IEnumerable<RowData?> GetData(int startIndex, int count)
        {
            var res = new List<RowData?>(count);
            lock (_lock)
            {
                // With no data, every requested index becomes a placeholder so the table can still
                // draw its rows.
                if (_dataCache == null || !_dataCache.Any())
                {
                    // 没有数据就给空
                    for (int i = 0; i < count; i++)
                    {
                        res.Add(new RowData { Index = startIndex + i });
                    }
                    return res;
                }
                for (int i = startIndex; i < (startIndex + count) && i < _dataCache.Count; i++)
                {
                    res.Add(CreateRowData(_dataCache[i], i));
                }
                // Math.Max starts placeholders right after the last real row, or at startIndex
                // when the whole range lies past the cache.
                for (int i = Math.Max(_dataCache.Count, startIndex); i < (startIndex + count); i++)
                {
                    res.Add(new RowData { Index = i });
                }
            }
            return res;
        }

        #endregion

        #region 获取、设置排序

        /// <summary>
        /// The column and direction are stored before sorting because ApplySort and the comparers
        /// read these properties, not the arguments.
        /// </summary>
        public void SetSort(string columnId, SortDirection direction)
        {

            SortColumnId = columnId;
            SortDirection = direction;
            // 取消前次排序
            _sortCts?.Cancel();
            _sortCts = new CancellationTokenSource();
            // ApplySort contains no await, so it runs to completion here before SetSort returns.
            _ = ApplySort(_sortCts.Token);
        }
        public (string ColumnId, SortDirection Direction) GetCurrentSort()
        {
            return (SortColumnId, SortDirection);
        }


        #endregion

        #region 加载全部行情

        // 控制全量行情数据
        public void StartDataFeed()
        {
            // Without a theme key there is nothing to request; without the visible-row callback
            // the table is not yet attached.
            if (GetVisibleRow == null || string.IsNullOrEmpty(_themeKey))
            {
                return;
            }
            LoadInitData();
            //注册自选股变动回调
            if (PrivotecContextHelper.PrivotecContext?.GetInterface<ISelfStockManager>() is { } selfStockManager)
            {
                // Removing before adding keeps a single subscription when StartDataFeed is called
                // more than once.
                selfStockManager.OnSecurityChanged -= OnSecurityChanged;
                selfStockManager.OnSecurityChanged += OnSecurityChanged;
            }
            var timer = PrivotecContextHelper.PrivotecContext?.GetInterface<IGlobalTimer>();
            // Unregistering first likewise stops a repeated start from registering this source
            // twice.
            timer?.UnRegistry(this);
            timer?.Registry(this, 10);
        }

        public void StopDataFeed()
        {
            // Clearing under the lock means a concurrent GetData sees either the old data or an
            // empty cache, never a half-cleared one.
            lock (_lock)
            {
                _totalCount = 0;
                _dataCache?.Clear();
                _securities?.Clear();
            }
            if (PrivotecContextHelper.PrivotecContext?.GetInterface<ISelfStockManager>() is { } selfStockManager)
            {
                selfStockManager.OnSecurityChanged -= OnSecurityChanged;
            }
            PrivotecContextHelper.PrivotecContext?.GetInterface<IGlobalTimer>()?.UnRegistry(this);
        }
        private void LoadInitData()
        {
            // Passing isReset true below makes the first publish a Reset rather than an Update.
            _currentCts?.Cancel();
            _currentCts = new CancellationTokenSource();
            _ = FetchRowRangeDataAsync(_currentCts.Token, true);
        }

        #region 排序实现
        /// <summary>
        /// Sorts the cache in place with DoSortHotThemeBlock, rebuilds every row and publishes a
        /// Reset from row 0. With direction None or no column, the order is kept but rows are still
        /// republished.
        /// </summary>
        private async Task ApplySort(CancellationToken token)
        {
            if (SortDirection != SortDirection.None && !string.IsNullOrEmpty(SortColumnId))
            {
                _dataCache?.Sort((x, y) =>
                {
                    return DoSortHotThemeBlock(x, y);
                });
            }
            // Row indexes come from positions after sorting, so each RowData.Index matches its
            // place in the cache.
            var row = _dataCache?.Select((item, index) => CreateRowData(item, index)).ToList();
            if (token.IsCancellationRequested) return;
            DataChanged?.Invoke(this, new DataChangedEventArgs(
                       DataChangeType.Reset,
                       startIndex: 0,
                       newTotalCount: _dataCache?.Count ?? 0)
            {
                NewData = row,
            });
        }

        #endregion

        #region 加载初始



        /// <summary>
        /// The fetched list is sorted before the lock is taken, so the lock covers only swapping in
        /// the new list and building rows. The result is published as Reset or Update according to
        /// isReset.
        /// </summary>
        private async Task FetchRowRangeDataAsync(CancellationToken token, bool isReset = false)
        {
            var (dataList, blockSecurities) = await GetAllBlockListDataAsync(token);

            // The await may finish after a newer fetch has started; a cancelled token drops these
            // stale results.
            if (token.IsCancellationRequested) return;
            IEnumerable<RowData>? rows = null;
            if (SortDirection != SortDirection.None && !string.IsNullOrEmpty(SortColumnId))
            {
                dataList?.Sort((x, y) =>
                {
                    return DoSortHotThemeBlock(x, y);
                });
            }
            lock (_lock)
            {
                // The old list is emptied and then replaced by reference, so the new list becomes
                // the cache itself.
                _dataCache?.Clear();
                _dataCache = dataList;
                _totalCount = dataList.Count;
                rows = _dataCache?.Select((item, index) => CreateRowData(item, index)).ToList();
                _securities = blockSecurities;
            }
            // An empty result always publishes a Reset with count 0 and no rows, whatever isReset
            // says.
            if (TotalCount == 0)
            {
                DataChanged?.Invoke(this, new DataChangedEventArgs(
                      DataChangeType.Reset,
                      startIndex: 0,
                      newTotalCount: 0)
                {
                });
                return;
            }
            DataChanged?.Invoke(this, new DataChangedEventArgs(
                                     isReset ? DataChangeType.Reset : DataChangeType.Update,
                                     startIndex: 0,
                                     newTotalCount: dataList.Count)
            {
                NewData = rows,
            });


        }
        #endregion

        #region 切换板块
        private string _themeKey;
        public string ThemeKey
        {
            get { return _themeKey; }
            set
            {
                // Null or empty values are ignored, so the key cannot be cleared once set.
                // Changing it starts no fetch; the next StartDataFeed or timer fetch reads the new
                // key.
                if (string.IsNullOrEmpty(value) || string.Equals(value, _themeKey))
                {
                    return;
                }
                _themeKey = value;
            }
        }
        #endregion
        #endregion

        #region 排序

        /// <summary>
        /// 排序函数
        /// </summary>
        private int DoSortHotThemeBlock(HotThemeBlockModel x, HotThemeBlockModel y)
        {
            // Any other column, BlockType included, compares as equal. List.Sort is not stable, so
            // the relative order of such rows is not guaranteed.
            if (SortColumnId == "RisePercent")
            {
                return CompareDoubleWithNullLast(x.RisePercent, y.RisePercent);
            }
            else if (SortColumnId == "LimitUpCount")
            {
                return CompareDoubleWithNullLast(x.LimitUpCount, y.LimitUpCount);
            }
            else if (SortColumnId == "RiseCount")
            {
                return CompareDoubleWithNullLast(x.RiseCount, y.RiseCount);
            }
            else if (SortColumnId == "DownCount")
            {
                return CompareDoubleWithNullLast(x.DownCount, y.DownCount);
            }
            else if (SortColumnId == "SubField")
            {
                return CompareStringWithNullLast(x.SubField, y.SubField);
            }
            return 0;
        }

        /// <summary>
        /// 排序：涨跌数
        /// </summary>
        private int CompareDoubleWithNullLast(double x, double y)
        {
            // NaN marks a missing value from the fetch. Missing values are tested before the
            // direction swap, so they sort last in both directions: [3, NaN, 5] gives [5, 3, NaN]
            // descending and [3, 5, NaN] ascending.
            bool xIsNull = double.IsNaN(x);
            bool yIsNull = double.IsNaN(y);

            if (xIsNull && yIsNull)
                return 0;
            if (xIsNull)
                return 1;
            if (yIsNull)
                return -1;

            // 降序情况下交换比较方向
            return SortDirection != SortDirection.Descending ? x.CompareTo(y) : y.CompareTo(x);
        }
        /// <summary>
        /// 排序：名称
        /// </summary>
        private int CompareStringWithNullLast(string? x, string? y)
        {
            // "--" is the placeholder name set for empty names, so it is treated like a missing
            // name and sorted last.
            bool xIsNull = string.IsNullOrEmpty(x) || x == "--";
            bool yIsNull = string.IsNullOrEmpty(y) || y == "--";

            if (xIsNull && yIsNull)
                return 0;
            if (xIsNull)
                return 1;
            if (yIsNull)
                return -1;

            // string.CompareTo compares using the current culture.
            return SortDirection != SortDirection.Descending
                ? x!.CompareTo(y!)
                : y!.CompareTo(x!);
        }

        #endregion

        #region 数据刷新
        /// <summary>
        /// Runs on each global-timer tick. Server time is checked against the auction and trading
        /// windows using RelatedSecurities.SZIndex; outside both, nothing is fetched. Inside
        /// either, the previous fetch is cancelled and a new one publishes an Update.
        /// </summary>
        public async void TimerElapedCallBack()
        {
            var marketTimerManager = PrivotecContextHelper.PrivotecContext!.GetInterface<IMarketTimeManager>();
            bool isInAuction = await marketTimerManager.IsInAutionTime(PrivotecContextHelper.PrivotecContext.DataAccessor.ContextProvider.ServerTime, RelatedSecurities.SZIndex);
            bool isInTradeTime = await marketTimerManager.IsInTradeTime(PrivotecContextHelper.PrivotecContext.DataAccessor.ContextProvider.ServerTime, RelatedSecurities.SZIndex);
            if (isInAuction || isInTradeTime)
            {
                _currentCts?.Cancel();
                _currentCts = new CancellationTokenSource();
                _ = FetchRowRangeDataAsync(_currentCts.Token);
            }
        }
        #endregion
        #region 获取板块列表数据

        /// <summary>
        /// The theme key is copied before the request. If the key has changed or the token was
        /// cancelled by the time the response arrives, empty lists are returned, and the caller
        /// then publishes an empty Reset unless its own token is cancelled.
        /// </summary>
        private async Task<(List<HotThemeBlockModel>blokList, List<Security> blockSecurity)> GetAllBlockListDataAsync(CancellationToken token)
        {
            string copiedKey = _themeKey;
            HotThemeBlockResponse? rsp = await HotThemeBlockStockService.GetBlockDataAsync(copiedKey);
            var allSecurities = new List<Security> { };
            if (token.IsCancellationRequested || !string.Equals(_themeKey, copiedKey))
            {
                return (new List<HotThemeBlockModel> { }, allSecurities);
            }
            // A missing response, data section or block list is handled the same as an empty one.
            if (rsp?.Data?.Blocks == null || !rsp.Data.Blocks.Any())
            {
                return (new List<HotThemeBlockModel> { }, allSecurities);
            }
            var count = rsp.Data.Blocks.Count;
            var dataList = new List<HotThemeBlockModel>(count);
            var selfStock = PrivotecContextHelper.PrivotecContext?.GetInterface<ISelfStockManager>();
            allSecurities = rsp.Data.Blocks.Select(item =>
            {
                return SplitSecurity(item.BlockCode);
            }).ToList();
            var securitiysSubDivision = new List<string>();
            var securitiysInclude = new List<Security>();
            foreach (var item in rsp.Data.Blocks)
            {
                if (item.BlockType == "concept")
                {
                    securitiysInclude.Add(SplitSecurity(item.BlockCode));
                }
                else if (item.BlockType == "concept-subdivision")
                {
                    securitiysSubDivision.Add(item.BlockCode);
                }
            }
            foreach (var item in rsp.Data.Blocks)
            {

                var sec = SplitSecurity(item.BlockCode);
                allSecurities.Add(sec);
                // Missing numbers become NaN, so they sort last and CreateRowData shows "--". The
                // foreground reflects self-stock membership at fetch time, and OnSecurityChanged
                // updates it later.
                dataList.Add(new HotThemeBlockModel
                {
                    BlockCode = item.BlockCode,
                    Security = sec,
                    RisePercent = item.RisePct ?? double.NaN,
                    LimitUpCount = item.LimitUpCount ?? double.NaN,
                    RiseCount = item.UpCount ?? double.NaN,
                    DownCount = item.DownCount ?? double.NaN,
                    IsThsBlock = item.IsThsBlock ?? false,
                    BlockType = item.BlockType,
                    SubField = string.IsNullOrEmpty(item.Name) ? "--" : item.Name,
                    Count = item.Count ?? 0,
                    Foreground = selfStock is null || !selfStock.Contains(sec) ? BrushKeys.SecurityName : BrushKeys.SelfSecurityName,

                });
            }
            return (dataList, allSecurities);
        }
        /// <summary>
        /// 分割单只股票代码
        /// </summary>
        /// <param name="blockCode"> UnknownSecurity </param>
        /// <returns>Security</returns>
        public static Security SplitSecurity(string? blockCode)
        {
            // Splits at the first colon only, so "A:B:C" gives "A" and "B:C". Null input, a
            // missing colon or an empty part yields Security.BadSecurity instead of throwing.
            string?[] spls = blockCode?.Split(':', 2);
            if (spls is null || spls.Length != 2 || spls.Any(string.IsNullOrEmpty))
            {
                return Security.BadSecurity;
            }
            return Security.FromString(spls[0]!, spls[1]!);
        }
        #endregion
        #region 构建行数据

        /// <summary>
        /// 创建行数据样本
        /// </summary>
        private static RowData CreateRowData(HotThemeBlockModel item, int rowIndex)
        {
            // Builds one table row. NaN numbers and empty names show as "--", and the Security and
            // Foreground cells carry the values used for the name's link and colour.
            var row = new RowData
            {
                Index = rowIndex,
                SourceObject = item
            };
            row.SetCellValue("SubField", string.IsNullOrEmpty(item.SubField) ? "--" : item.SubField);
            row.SetCellValue("RisePercent", double.IsNaN(item.RisePercent) ? "--" : item.RisePercent);
            row.SetCellValue("LimitUpCount", double.IsNaN(item.LimitUpCount) ? "--" : item.LimitUpCount);
            row.SetCellValue("RiseCount", double.IsNaN(item.RiseCount) ? "--" : item.RiseCount);
            row.SetCellValue("DownCount", double.IsNaN(item.DownCount) ? "--" : item.DownCount);
            row.SetCellValue("Security", item.Security);
            row.SetCellValue("Foreground", item.Foreground);

            // The order of these tests matters. A block with IsThsBlock false gets the first texts
            // even when its security is bad, and only the last case sets no HoverTipText.
            if (!item.IsThsBlock)
            {
                row.SetCellValue("HoverTipText", $"非汇鑫指数，智询基于互动公告挖掘下列{item.Count}只股票数据；暂不支持添加行情自选和显示分时。");
                row.SetCellValue("BlockType", "非汇鑫指数，由智询基于互动公告挖掘的股票，不支持添加自选及分时显示。");
            }
            else if (Security.IsNullOrBad(item.Security))
            {
                row.SetCellValue("HoverTipText", "由汇鑫整理自定义板块内容，暂不支持添加行情自选和分时显示。");
                row.SetCellValue("BlockType", "非汇鑫指数，由汇鑫整理自定义板块内容，不支持添加自选和分时显示。");
            }
            else
            {
                row.SetCellValue("BlockType", "汇鑫指数，支持添加自选和跳转分时。");
            };

            return row;
        }

        #endregion
        #region 回传数据更改
        /// <summary>
        /// Ignores the added and removed lists and recomputes every cached row's colour from
        /// current self-stock membership. An Update covering all rows is raised only if at least
        /// one colour changed, so an unrelated self-stock change raises nothing.
        /// </summary>
        private void OnSecurityChanged(object _, IEnumerable<Security> addSecurities, IEnumerable<Security> removeSecurities)
        {
            bool hasUpdated = false;
            var selfStock = PrivotecContextHelper.PrivotecContext?.GetInterface<ISelfStockManager>();
            lock (_lock)
            {
                foreach (var item in _dataCache!)
                {
                    var color = selfStock is not null && selfStock.Contains(item.Security) ? BrushKeys.SelfSecurityName : BrushKeys.SecurityName;
                    if (item.Foreground != color)
                    {
                        item.Foreground = color;
                        hasUpdated = true;
                    }
                }
            }
            if (hasUpdated)
            {
                DataChanged?.Invoke(this, new DataChangedEventArgs(DataChangeType.Update, 0, _dataCache.Count));
            }
        }
        #endregion
    }

}
