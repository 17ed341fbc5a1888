/*
 * Feeds a table with the stocks of one theme, or of one block inside it, but only the visible rows
 * get full quotes. When BlockCode changes, StartDataFeed loads the security list, and
 * RequestDataAsync then sorts that whole list by the chosen column, takes the visible slice,
 * quotes it, stores it in _dataCache and raises DataChanged. It then subscribes to pushes for that
 * slice. Pushes, timer ticks during auction or trade time, visible-row changes and self-stock
 * changes all refresh the cache afterwards. _dataCache, _startIndex, _totalCount and _securities
 * are shared under _lock, and GetData fills every row outside the cached window with "--".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Privotec.Context;
using Privotec.Core;
using Privotec.DataModel.Business;
using Privotec.Table.Core.DataSources;
using Privotec.Table.Core.ViewModels.Data;
using Privotec.Table.Core.Table.Sorting;
using Privotec.Table.Core.Events;
using PrefabComponent.Util;
using System.Threading;
using Privotec.Core.Interfaces.Interface;
using Privotec.UI;
using PrefabComponent.Business.HotTheme.Model;
using PrefabComponent.Business.HotTheme.Service;
using Privotec.Core.Interfaces.Interface.Models;
using Privotec.Core.Interfaces.Model;
using Privotec.Core.Interfaces.Reponse;
using System.Data;

namespace PrefabComponent.Business.HotTheme
{
    /// <summary>
    /// Holds quotes only for a window of rows; the rest of the grid is padded with placeholders.
    /// The global timer calls TimerElapedCallBack through the ITimerCallBackSettable interface.
    /// </summary>
    internal class HotThemeStockDataSource : ITableDataSource, ITimerCallBackSettable
    {
        private int _totalCount = 0;
        /// <summary>
        /// Equals the size of the loaded security list. Code inside this class writes _totalCount
        /// directly while already holding _lock, so this setter is only the outside entry point.
        /// </summary>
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
                    if (value == _totalCount) return;
                    _totalCount = value;
                }
            }
        }
        /// <summary>
        /// Entry i stands for table row _startIndex + i. RequestDataAsync rebuilds it from scratch,
        /// while pushes and self-stock changes edit its models in place.
        /// </summary>
        private readonly List<HotThemeStockModel> _dataCache = new List<HotThemeStockModel>();
        /// <summary>
        /// Returns the visible (start, count). It must be assigned before StartDataFeed, which
        /// returns early while it is null, and RequestDataAsync calls it directly.
        /// </summary>
        public Func<(int, int)> GetVisibleRow { get; set; }
        /// <summary>
        /// Table row of _dataCache[0]. It is set to the visible start after each quote request and
        /// set back to 0 whenever the security list is reloaded.
        /// </summary>
        private int _startIndex = 0;

        /// <summary>
        /// Belongs to the latest list load; LoadInitData cancels the previous one so an older,
        /// slower load cannot overwrite a newer list.
        /// </summary>
        private CancellationTokenSource _currentCts;
        public event EventHandler<DataChangedEventArgs> DataChanged;
        /// <summary>
        /// With no sort chosen yet, the first request sorts by the RisePercent column descending.
        /// </summary>
        public string SortColumnId { get; set; } = "RisePercent";
        public SortDirection SortDirection { get; set; } = SortDirection.Descending;

        /// <summary>
        /// Holds the full list for the current theme or block. Code sorting reorders it in place,
        /// so its order can change between requests.
        /// </summary>
        private List<Security> _securities;
        /// <summary>
        /// Holds the visible slice that was last quoted; DoSubscribe subscribes to exactly these
        /// securities.
        /// </summary>
        private List<Security> _securitiesCache = new List<Security>();

        /// <summary>
        /// Only one subscription is kept: DoSubscribe closes this one before creating the next.
        /// </summary>
        private IPushWrapper<IRealtimeSubScribeData> _pushWrapper;

        #region 字段

        /// <summary>
        /// Fields requested for the visible slice and used for the push subscription. The code
        /// column is not here because it is read from the Security itself.
        /// </summary>
        private readonly List<QuoteField> _fields = new List<QuoteField>
        {
            QuoteFields.security_name,
            QuoteFields.rise_percentage,
            QuoteFields.latest,
            QuoteFields.rise_per_five_minutes,
            QuoteFields.real_turnover_rate,
            QuoteFields.volume_ratio,
            QuoteFields.DDE_MONEY,
            QuoteFields.DDE,
            QuoteFields.LTSZ,
            QuoteFields.industry,
            QuoteFields.ZHANGDIFU_5D,
            QuoteFields.ZHANGDIFU_10D,
            QuoteFields.price_earnings_ttm,
            QuoteFields.price_to_book_ratio
        };
        /// <summary>
        /// Covers all 15 column ids of GetColumnDescriptors. Any other id makes RequestDataAsync
        /// return without a request, and "Code" maps to full_code, which GetSortSecurities sorts
        /// locally.
        /// </summary>
        private readonly Dictionary<string, QuoteField> _columnIdToSortField = new Dictionary<string, QuoteField>{
            { "Code", QuoteFields.full_code },
            { "Name", QuoteFields.security_name },
            { "RisePercent", QuoteFields.rise_percentage },
            { "ActualTurnover", QuoteFields.real_turnover_rate },
            { "Last", QuoteFields.latest },
            { "IncreateRate", QuoteFields.rise_per_five_minutes },
            { "VolumeRatio", QuoteFields.volume_ratio },
            { "NetInstitutionalFlow", QuoteFields.DDE },
            { "FlowMarketCap", QuoteFields.LTSZ },
            { "BelongIndustry", QuoteFields.industry },
            { "FiveRisePercent", QuoteFields.ZHANGDIFU_5D },
            { "TenRisePercent", QuoteFields.ZHANGDIFU_10D },
            { "PERatio", QuoteFields.price_earnings_ttm },
            { "PBRatio", QuoteFields.price_to_book_ratio },
            { "MainNet",QuoteFields.DDE_MONEY }
        };
        #endregion
        /// <summary>
        /// Guards the cache, the start index, the total count and the list swap between request
        /// continuations, pushes and GetData.
        /// </summary>
        private readonly object _lock = new object();
        private string _themeKey;
        /// <summary>
        /// An empty block code means the whole theme is listed; see GetStockListDataAsync.
        /// </summary>
        private string _blockCode;
        public HotThemeStockDataSource()
        {

        }
        public int GetTotalCount() { return TotalCount; }

        /// <summary>
        /// These ids must match the cell keys set in CreateRowData and CreateEmptyRowData and the
        /// keys of _columnIdToSortField, or cells and sorting will not line up.
        /// </summary>
        public IEnumerable<ColumnDescriptor> GetColumnDescriptors()
        {
            return new[]
            {
                new ColumnDescriptor() { ColumnId = "Code", DisplayName = "代码", DataType = typeof(string)},
                new ColumnDescriptor() { ColumnId = "Name", DisplayName = "名称", DataType = typeof(string) },
                new ColumnDescriptor() { ColumnId = "RisePercent", DisplayName = "涨幅", DataType = typeof(double) },
                new ColumnDescriptor() { ColumnId = "Last", DisplayName = "现价", DataType = typeof(double) },
                new ColumnDescriptor() { ColumnId = "IncreateRate", DisplayName = "涨速", DataType = typeof(double) },
                new ColumnDescriptor() { ColumnId = "NetInstitutionalFlow", DisplayName = "主力净量", DataType = typeof(double) },
                new ColumnDescriptor() { ColumnId = "MainNet", DisplayName = "主力金额", DataType = typeof(double) },
                new ColumnDescriptor() { ColumnId = "FlowMarketCap", DisplayName = "流通市值", DataType = typeof(double) },
                new ColumnDescriptor() { ColumnId = "BelongIndustry", DisplayName = "所属行业", DataType = typeof(string) },
                new ColumnDescriptor() { ColumnId = "ActualTurnover", DisplayName = "换手（实）", DataType = typeof(double) },
                new ColumnDescriptor() { ColumnId = "VolumeRatio", DisplayName = "量比", DataType = typeof(double) },
                new ColumnDescriptor() { ColumnId = "FiveRisePercent", DisplayName = "5日涨幅", DataType = typeof(double) },
                new ColumnDescriptor() { ColumnId = "TenRisePercent", DisplayName = "10日涨幅", DataType = typeof(double) },
                new ColumnDescriptor() { ColumnId = "PERatio", DisplayName = "市盈率", DataType = typeof(double) },
                new ColumnDescriptor() { ColumnId = "PBRatio", DisplayName = "市净率", DataType = typeof(double) }
            };
        }

        /// <summary>
        /// 获取数据的行
        /// </summary>
        public IEnumerable<RowData> GetData(int startIndex, int count)
        {
            // Builds exactly count rows, padding any part of the request outside the cached
            // window. Example: with _startIndex 20, ten cached rows and a request for rows 15 to
            // 34, rows 15–19 are empty, 20–29 come from the cache and 30–34 are empty.
            var data = new List<RowData>(count);
            lock (_lock)
            {
                // Before any quote has arrived, every requested row is a placeholder.
                if (_dataCache is null || !_dataCache.Any())
                {
                    for (int i = 0; i < count; ++i)
                    {
                        data.Add(CreateEmptyRowData(startIndex + i));
                    }
                    return data;
                }

                //左侧空白
                for (int i = startIndex; i < _startIndex && i < startIndex + count; ++i)
                {
                    data.Add(CreateEmptyRowData(i));
                }

                //有数据
                for (int j = Math.Max(startIndex, _startIndex); j < startIndex + count && j < _startIndex + _dataCache.Count; j++)
                {
                    data.Add(CreateRowData(_dataCache[j - _startIndex], j));
                }

                //右侧空白
                for (int i = Math.Max(_startIndex + _dataCache.Count, startIndex); i < startIndex + count; ++i)
                {
                    data.Add(CreateEmptyRowData(i));
                }
            }


            return data;
        }

        /// <summary>
        /// Only records the sort; the next request applies it.
        /// </summary>
        public void SetSort(string columnId, SortDirection direction)
        {
            SortColumnId = columnId;
            SortDirection = direction;

            //数据请求完后会发送数据改变事件，这里减少逻辑判断
            if (_startIndex == 0)
            {
                RequestDataAsync(true);
                return;
            }
            DataChanged?.Invoke(this, new DataChangedEventArgs(DataChangeType.Reset, 0, _totalCount));
        }
        public (string columnId, SortDirection direction) GetCurrentSort() => (SortColumnId, SortDirection);


        public void StartDataFeed()
        {
            // Without a visible-row provider or a theme there is nothing to request, so the feed
            // stays idle.
            if (GetVisibleRow == null || string.IsNullOrEmpty(_themeKey))
            {
                return;
            }
            // Starts the list load without awaiting it; the load continues on its own and ends in
            // a request or a Reset event.
            LoadInitData();
            ISelfStockManager selfManager = PrivotecContextHelper.PrivotecContext?.GetInterface<ISelfStockManager>();
            if (selfManager != null)
            {
                // Removing the handler before adding it keeps repeated starts from attaching it
                // twice.
                selfManager.OnSecurityChanged -= OnSecurityChanged;
                selfManager.OnSecurityChanged += OnSecurityChanged;
            }

            var global = PrivotecContextHelper.PrivotecContext?.GetInterface<IGlobalTimer>();
            if (global != null)
            {
                // Unregistering first likewise prevents a double timer registration; 3 is passed
                // as the registration argument.
                global.UnRegistry(this);
                global.Registry(this, 3);
            }
        }

        public void StopDataFeed()
        {
            // Clearing _blockCode means a later BlockCode assignment, even of the previous value,
            // starts the feed again.
            lock (_lock)
            {
                _blockCode = "";
                _totalCount = 0;
                _dataCache?.Clear();
                _securities?.Clear();
            }
            // Closing the push stream stops OnPushed from editing the now empty cache.
            _pushWrapper?.Close();
            _pushWrapper = null;

            PrivotecContextHelper.PrivotecContext?.GetInterface<IGlobalTimer>()?.UnRegistry(this);
            if (PrivotecContextHelper.PrivotecContext?.GetInterface<ISelfStockManager>() != null)
            {
                PrivotecContextHelper.PrivotecContext.GetInterface<ISelfStockManager>().OnSecurityChanged -= OnSecurityChanged;
            }
        }


        /// <summary>
        /// 请求数据
        /// </summary>
        public async Task RequestDataAsync(bool isReset = false)
        {
            // With no securities, a reset call still raises a zero-row Reset so the table clears;
            // other calls do nothing.
            if (_securities == null || !_securities.Any())
            {
                if (isReset)
                {
                    DataChanged?.Invoke(this, new DataChangedEventArgs(DataChangeType.Reset, 0, 0));
                }
                return;
            }
            var (start, count) = GetVisibleRow();
            if (!_columnIdToSortField.TryGetValue(SortColumnId, out var sortField))
            {
                return;
            }
            var (curStart, curCount) = GetVisibleRow();
            var securities = await GetSortSecurities(sortField);
            // The sorted slice is empty when the visible start lies past the end of the list, and
            // then nothing is requested.
            if (curStart != start || curCount != count || securities == null || !securities.Any())
            {
                return;
            } //可见范围在计算的期间发生改变，则停止请求
            // Only the visible slice is quoted with all fields; the full list was quoted just for
            // the sort field.
            IRealtimeQuoteParameters parameter = PrivotecContextHelper.PrivotecContext.DataAccessor.ParameterFactory.Realtime.Create(securities.ToList(), _fields);
            var result = await PrivotecContextHelper.PrivotecContext.DataAccessor.RequestRealtimeDataAsync(parameter);
            (curStart, curCount) = GetVisibleRow();
            //可见范围在计算、请求的期间发生改变，则停止请求
            if (curStart != start || curCount != count || result?.Data == null)
            {
                return;
            }
            List<RowData> newData = null;

            ISelfStockManager selfManager = PrivotecContextHelper.PrivotecContext?.GetInterface<ISelfStockManager>();
            //数据转成model，并存到_dataCache
            lock (_lock)
            {
                // The cache and the subscription list are replaced together under the lock, so
                // pushes never see one without the other.
                _dataCache.Clear();
                _securitiesCache.Clear();
                _securitiesCache.AddRange(securities);
                foreach (var security in securities)
                {
                    var model = new HotThemeStockModel
                    {
                        Code = security.Code.ToString(),
                        Name = result.GetStringValue(security, QuoteFields.security_name),
                        RisePercent = result.GetDoubleValue(security, QuoteFields.rise_percentage),
                        Last = result.GetDoubleValue(security, QuoteFields.latest),
                        IncreateRate = result.GetDoubleValue(security, QuoteFields.rise_per_five_minutes),
                        NetInstitutionalFlow = result.GetDoubleValue(security, QuoteFields.DDE),
                        FlowMarketCap = result.GetDoubleValue(security, QuoteFields.LTSZ),
                        BelongIndustry = result.GetStringValue(security, QuoteFields.industry),
                        FiveRisePercent = result.GetDoubleValue(security, QuoteFields.ZHANGDIFU_5D),
                        TenRisePercent = result.GetDoubleValue(security, QuoteFields.ZHANGDIFU_10D),
                        PERatio = result.GetDoubleValue(security, QuoteFields.price_earnings_ttm),
                        PBRatio = result.GetDoubleValue(security, QuoteFields.price_to_book_ratio),
                        ActualTurnover = result.GetDoubleValue(security, QuoteFields.real_turnover_rate),
                        VolumeRatio = result.GetDoubleValue(security, QuoteFields.volume_ratio),
                        MainNet = result.GetDoubleValue(security, QuoteFields.DDE_MONEY),
                        Security = security,
                        Foreground = selfManager?.Contains(security) == true ? BrushKeys.SelfSecurityName : BrushKeys.SecurityName
                    };
                    _dataCache.Add(model);
                }

                // Row indexes are offset by the window start: with start 40, cache entry 0 becomes
                // row 40.
                newData = _dataCache.Select((item, index) => CreateRowData(item, index + start)).ToList();
                _startIndex = start;
            }
            // The event range uses the visible count, which can be larger than newData on the last
            // page. It is a Reset only when the caller asked for one.
            DataChanged?.Invoke(this, new DataChangedEventArgs(isReset ? DataChangeType.Reset : DataChangeType.Update, start, count) { NewData = newData }); // 刷新页面
            // Subscribes to the slice just quoted so pushes keep these rows current.
            DoSubscribe();
        }
        /// <summary>
        /// 加载初始数据
        /// </summary>
        private void LoadInitData()
        {
            _currentCts?.Cancel();
            _currentCts = new CancellationTokenSource();
            FetchRowRangeDataAsync(_currentCts.Token);
        }
        /// <summary>
        /// 加载row数据
        /// </summary>
        private async Task FetchRowRangeDataAsync(CancellationToken token)
        {
            // Stores the new list, sets the total to its size and moves the window back to row 0
            // in one locked step.
            List<Security> securities = await GetStockListDataAsync(token);
            if (token.IsCancellationRequested)
            {
                return;
            }
            var oldStart = 0;
            lock (_lock)
            {
                _securities = securities;
                _totalCount = securities?.Count ?? 0;
                oldStart = _startIndex;
                _startIndex = 0;
            }

            // When the window was not at row 0, only a Reset over the new total is raised. A list
            // already at row 0 is requested directly as a reset.
            if (oldStart != 0)
            {
                DataChanged?.Invoke(this, new DataChangedEventArgs(DataChangeType.Reset, 0, TotalCount));
            }
            else
            {
                RequestDataAsync(true);
            }
        }
        /// <summary>
        /// Does nothing until a slice has been quoted. Otherwise it replaces the current
        /// subscription with one for _securitiesCache and the same fields.
        /// </summary>
        private void DoSubscribe()
        {
            if (_securitiesCache is null || !_securitiesCache.Any()) return;

            _pushWrapper?.Close();
            _pushWrapper = null;
            var parameter = PrivotecContextHelper.PrivotecContext.DataAccessor.ParameterFactory.Realtime.Create(_securitiesCache, _fields);
            _pushWrapper = PrivotecContextHelper.PrivotecContext.DataAccessor.SubscribeRealtime(parameter);
            _pushWrapper.ParseDataPushed += OnPushed;
        }

        /// <summary>
        /// Merges a push into the cached models and raises an Update for the whole cached window.
        /// </summary>
        private void OnPushed(IPushWrapper<IRealtimeSubScribeData> wrapper, IRealtimeSubScribeData pushdata)
        {
            if (pushdata?.Data is null) return;

            IEnumerable<RowData> newData = null;
            lock (_lock)
            {
                // Only eight fields are updated from pushes. Name, volume ratio, DDE, DDE_MONEY,
                // PE and PB change only when a new request comes in.
                foreach (var item in _dataCache)
                {
                    var risePercent = GetDoubleValue(pushdata, QuoteFields.rise_percentage, item.Security);
                    // NaN means the push carried no usable value, so the previous value is kept.
                    item.RisePercent = risePercent != item.RisePercent && !double.IsNaN(risePercent) ? risePercent : item.RisePercent;

                    var last = GetDoubleValue(pushdata, QuoteFields.latest, item.Security);
                    item.Last = last != item.Last && !double.IsNaN(last) ? last : item.Last;

                    var increaseRate = GetDoubleValue(pushdata, QuoteFields.rise_per_five_minutes, item.Security);
                    item.IncreateRate = increaseRate != item.IncreateRate && !double.IsNaN(increaseRate) ? increaseRate : item.IncreateRate;

                    var flowMarket = GetDoubleValue(pushdata, QuoteFields.LTSZ, item.Security);
                    item.FlowMarketCap = flowMarket != item.FlowMarketCap && !double.IsNaN(flowMarket) ? flowMarket : item.FlowMarketCap;

                    var belongIndustry = pushdata.GetStringValue(item.Security, QuoteFields.industry);
                    // An empty industry string is treated the same way and does not blank the
                    // column.
                    item.BelongIndustry = belongIndustry != item.BelongIndustry && !string.IsNullOrEmpty(belongIndustry) ? belongIndustry : item.BelongIndustry;

                    var fiveRisePercent = GetDoubleValue(pushdata, QuoteFields.ZHANGDIFU_5D, item.Security);
                    item.FiveRisePercent = fiveRisePercent != item.FiveRisePercent && !double.IsNaN(fiveRisePercent) ? fiveRisePercent : item.FiveRisePercent;

                    var tenRisePercent = GetDoubleValue(pushdata, QuoteFields.ZHANGDIFU_10D, item.Security);
                    item.TenRisePercent = tenRisePercent != item.TenRisePercent && !double.IsNaN(tenRisePercent) ? tenRisePercent : item.TenRisePercent;

                    var turnoverRate = GetDoubleValue(pushdata, QuoteFields.real_turnover_rate, item.Security);
                    item.ActualTurnover = turnoverRate != item.ActualTurnover && !double.IsNaN(turnoverRate) ? turnoverRate : item.ActualTurnover;
                }

                // Rebuilt under the lock so the rows match the models just edited.
                newData = _dataCache.Select((item, index) => CreateRowData(item, index + _startIndex)).ToList(); // 已经改变值，重新获取新值
            }
            DataChanged?.Invoke(this, new DataChangedEventArgs(DataChangeType.Update, _startIndex, newData.Count()) { NewData = newData });
        }

        /// <summary>
        /// Tries the typed getter first. When that gives NaN, it falls back to the raw pushed
        /// object and returns NaN when the security or the field is absent.
        /// </summary>
        private double GetDoubleValue(IRealtimeSubScribeData pushdata, QuoteField field, Security security)
        {
            var value = pushdata.GetDoubleValue(security, field);
            if (!double.IsNaN(value))
            {
                return value;
            }
            if (!pushdata.Data.TryGetValue(security, out var data) || !data.TryGetValue(field, out var o))
            {
                return value;
            }
            try
            {
                //Json对象，值未定义会返回undefined
                if (o is System.Text.Json.JsonElement jsonElement)
                {
                    if (!jsonElement.TryGetDouble(out value))
                    {
                        value = double.NaN;
                    }
                    //取不到，再尝试用字符串解析，如资金流的值为"--"、"□"等
                    else if (double.TryParse(jsonElement.GetRawText(), out value))
                    {
                        value = double.NaN;
                    }
                }
                // The final value comes from parsing the raw object's ToString text. Text such as
                // "--" fails to parse and becomes NaN, and so does any exception.
                if (!double.TryParse(o?.ToString(), out value))
                {
                    value = double.NaN;
                }
            }
            catch
            {
                value = double.NaN;
            }

            return value;
        }
        /// <summary>
        /// Sorts the full list by the sort field and returns only the visible slice, or the whole
        /// list when the count is 0.
        /// </summary>
        private async Task<List<Security>> GetSortSecurities(QuoteField sortField)
        {
            var (curStart, curCount) = GetVisibleRow();
            //代码排序特殊处理
            if (sortField == QuoteFields.full_code)
            {
                //排序
                _securities?.Sort((a, b) =>
                {
                    if (a.Code == default && b.Code == default)
                    {
                        return 0;
                    }
                    if (a.Code == default)
                    {
                        return 1;
                    }
                    if (b.Code == default)
                    {
                        return -1;
                    }
                    var value = string.Compare(a.Code?.ToString(), b.Code?.ToString());
                    return SortDirection == SortDirection.Ascending ? value : -value;
                });
                // Example: visible start 20 and count 10 return list items 20 to 29.
                return curCount > 0 ? _securities?.Skip(curStart).Take(curCount).ToList() : _securities?.ToList();
            }

            //createParameter
            var parameter = PrivotecContextHelper.PrivotecContext.DataAccessor.ParameterFactory.Realtime.Create(_securities, new List<QuoteField> { sortField });
            var beforeSortResponse = await PrivotecContextHelper.PrivotecContext.DataAccessor.RequestRealtimeDataAsync(parameter);
            // Pairs each security with its value; a missing field leaves val null. The order
            // follows the response, and securities missing from the response are dropped.
            var beforeSortData = beforeSortResponse?.Data?.Select(item =>
              {
                  item.Value.TryGetValue(sortField, out var val);
                  return (item.Key, val);
              })?.ToList();

            //排序
            beforeSortData?.Sort((a, b) =>
            {
                // Null values sort last whatever the direction, because these early returns skip
                // the negation below.
                if (a.val == null && b.val == null)
                {
                    return 0;
                }

                if (a.val == null)
                {
                    return 1;
                }

                if (b.val == null)
                {
                    return -1;
                }

                int value;
                //数值型比较
                if (a.val is double aNum && b.val is double bNum)
                {
                    //市盈率与市净率无法使用具体值排序，排序会存在空值
                    if (sortField == QuoteFields.price_earnings_ttm || sortField == QuoteFields.price_to_book_ratio)
                    {
                        if(bNum == 0 && aNum == 0)
						{
                            return 0;
						}
                        if (aNum == 0)
                        {
                            return 1;
                        }
                        if (bNum == 0)
                        {
                            return -1;
                        }
                    }

                    // NaN values likewise stay last in either direction.
                    if (double.IsNaN(bNum) && double.IsNaN(aNum))
                    {
                        return 0;
                    }
                    if (double.IsNaN(aNum))
                    {
                        return 1;
                    }
                    if (double.IsNaN(bNum))
                    {
                        return -1;
                    }

                    value = aNum.CompareTo(bNum);
                }
                else
                {
                    // Non-double values, such as names or industries, and mixed pairs are compared
                    // as strings.
                    value = string.Compare(a.val?.ToString(), b.val?.ToString());
                }
                // Descending order only negates the plain comparison, so nulls, NaN and PE/PB
                // zeros keep their place at the bottom.
                return SortDirection == SortDirection.Ascending ? value : -value;
            });
            return curCount > 0 ? beforeSortData?.Skip(curStart).Take(curCount).Select(item => item.Key).ToList() : beforeSortData?.Select(item => item.Key).ToList();
        }
        /// <summary>
        /// Empty or unchanged values are ignored. Setting the theme does not start the feed; the
        /// BlockCode setter or StartDataFeed does.
        /// </summary>
        public string ThemeKey
        {
            get => _themeKey;
            set
            {
                if (string.IsNullOrEmpty(value) || string.Equals(value, _themeKey)) return;
                _themeKey = value;
            }
        }
        /// <summary>
        /// Write-only. An unchanged value does nothing, an empty value stops the feed and clears
        /// the table, and any other value starts the feed for that block.
        /// </summary>
        public string BlockCode
        {
            set
            {
                if (_blockCode == value)
                {
                    return;
                }
                _blockCode = value;
                if (string.IsNullOrEmpty(_blockCode))
                {
                    StopDataFeed();
                    DataChanged?.Invoke(this, new DataChangedEventArgs(DataChangeType.Reset, 0, 0));
                    return;
                }
                StartDataFeed();
            }
        }

        private async Task<List<Security>> GetStockListDataAsync(CancellationToken token)
        {
            // An empty block code loads the whole theme, which happens when StartDataFeed is
            // called directly without a block.
            if (string.IsNullOrEmpty(_blockCode))
            {
                return await GetAllStockDataAsync(token);
            }
            return await GetBlockStockDataAsync(token);
        }
        private async Task<List<Security>> GetAllStockDataAsync(CancellationToken token)
        {
            // If the theme changes or the load is cancelled while awaiting, an empty list is
            // returned so the older result is not used.
            var lastKey = _themeKey;
            var response = await HotThemeBlockStockService.GetStockDataAsync(_themeKey);
            if (token.IsCancellationRequested || !string.Equals(_themeKey, lastKey))
            {
                return new List<Security>();
            }
            if (response?.Data?.Stocks?.Any() != true)
            {
                return new List<Security>();
            }

            // Each entry is turned into a Security by SplitSecurity, and entries for which
            // Security.IsNullOrBad holds are dropped.
            return response.Data.Stocks.Select(item => HotThemeBlockDataSource.SplitSecurity(item)).Where(item => !Security.IsNullOrBad(item)).ToList();
        }
        private async Task<List<Security>> GetBlockStockDataAsync(CancellationToken token)
        {
            // Same guard as the theme load, also checking that the block code did not change
            // during the call.
            var lastKey = _themeKey;
            var lastBlockCode = _blockCode;
            var response = await HotThemeBlockStockService.GetBlockStockDataAsync(_themeKey, _blockCode);
            if (token.IsCancellationRequested || !string.Equals(_themeKey, lastKey) || !string.Equals(lastBlockCode, _blockCode))
            {
                return new List<Security>();
            }
            if (response?.Data?.Stocks?.Any() != true)
            {
                return new List<Security>();
            }

            return response.Data.Stocks.Select(item => HotThemeBlockDataSource.SplitSecurity(item)).Where(item => !Security.IsNullOrBad(item)).ToList();
        }
        /// <summary>
        /// Gives every column "--" and no SourceObject, so GetRowSecurity returns BadSecurity for
        /// these rows.
        /// </summary>
        private static RowData CreateEmptyRowData(int rowIndex)
        {
            var row = new RowData { Index = rowIndex };

            row.SetCellValue("Code", "--");
            row.SetCellValue("Name", "--");
            row.SetCellValue("RisePercent", "--");
            row.SetCellValue("Last", "--");
            row.SetCellValue("IncreateRate", "--");
            row.SetCellValue("NetInstitutionalFlow", "--");
            row.SetCellValue("MainNet", "--");
            row.SetCellValue("FlowMarketCap", "--");
            row.SetCellValue("BelongIndustry", "--");
            row.SetCellValue("ActualTurnover", "--");
            row.SetCellValue("VolumeRatio", "--");
            row.SetCellValue("FiveRisePercent", "--");
            row.SetCellValue("TenRisePercent", "--");
            row.SetCellValue("PERatio", "--");
            row.SetCellValue("PBRatio", "--");
            return row;
        }
        /// <summary>
        /// NaN numbers and empty industries show as "--". Security and Foreground are extra cells
        /// with no matching column descriptor.
        /// </summary>
        private static RowData CreateRowData(HotThemeStockModel item, int rowIndex)
        {
            var row = new RowData
            {
                Index = rowIndex,
                SourceObject = item
            };
            row.SetCellValue("Code", item.Code);
            row.SetCellValue("Name", item.Name);
            row.SetCellValue("RisePercent", double.IsNaN(item.RisePercent) ? "--" : item.RisePercent);
            row.SetCellValue("Last", double.IsNaN(item.Last) ? "--" : item.Last);
            row.SetCellValue("IncreateRate", double.IsNaN(item.IncreateRate) ? "--" : item.IncreateRate);
            row.SetCellValue("NetInstitutionalFlow", double.IsNaN(item.NetInstitutionalFlow) ? "--" : item.NetInstitutionalFlow);
            row.SetCellValue("MainNet", double.IsNaN(item.MainNet) ? "--" : item.MainNet);
            row.SetCellValue("FlowMarketCap", double.IsNaN(item.FlowMarketCap) ? "--" : item.FlowMarketCap);
            row.SetCellValue("BelongIndustry", string.IsNullOrEmpty(item.BelongIndustry) ? "--" : item.BelongIndustry);
            row.SetCellValue("ActualTurnover", double.IsNaN(item.ActualTurnover) ? "--" : item.ActualTurnover);
            row.SetCellValue("VolumeRatio", double.IsNaN(item.VolumeRatio) ? "--" : item.VolumeRatio);
            row.SetCellValue("FiveRisePercent", double.IsNaN(item.FiveRisePercent) ? "--" : item.FiveRisePercent);
            row.SetCellValue("TenRisePercent", double.IsNaN(item.TenRisePercent) ? "--" : item.TenRisePercent);
            row.SetCellValue("PERatio", double.IsNaN(item.PERatio) ? "--" : item.PERatio);
            row.SetCellValue("PBRatio", double.IsNaN(item.PBRatio) ? "--" : item.PBRatio);
            row.SetCellValue("Security", item.Security);
            row.SetCellValue("Foreground", item.Foreground);
            return row;
        }

        /// <summary>
        /// Ignores the added and removed lists and recolours every cached row by checking
        /// self-stock membership again. The event is raised only if some colour changed, and it
        /// carries no NewData.
        /// </summary>
        private void OnSecurityChanged(object a, IEnumerable<Security> addSecurities, IEnumerable<Security> removeSecurities)
        {
            bool change = false;
            ISelfStockManager selfManager = PrivotecContextHelper.PrivotecContext?.GetInterface<ISelfStockManager>();
            foreach (var item in _dataCache)
            {
                var foreground = selfManager?.Contains(item.Security) == true ? BrushKeys.SelfSecurityName : BrushKeys.SecurityName;
                if (item.Foreground != foreground)
                {
                    change = true;
                    item.Foreground = foreground;
                }
            }
            if (change)
            {
                int startIndex = 0;
                int count = 0;
                lock (_lock)
                {
                    startIndex = _startIndex;
                    count = _dataCache.Count;
                }
                DataChanged?.Invoke(this, new DataChangedEventArgs(DataChangeType.Update, startIndex, count));
            }
        }
        /// <summary>
        /// Refreshes only during auction or trade time, both judged for SZIndex at server time;
        /// outside those times the tick does nothing.
        /// </summary>
        public async void TimerElapedCallBack()
        {
            var marketTimerManager = PrivotecContextHelper.PrivotecContext.GetInterface<IMarketTimeManager>();
            var isInAuction = await marketTimerManager.IsInAutionTime(PrivotecContextHelper.PrivotecContext.DataAccessor.ContextProvider.ServerTime, RelatedSecurities.SZIndex);
            var isInTrade = await marketTimerManager.IsInTradeTime(PrivotecContextHelper.PrivotecContext.DataAccessor.ContextProvider.ServerTime, RelatedSecurities.SZIndex);

            if (isInAuction || isInTrade) RequestDataAsync();
        }

        /// <summary>
        /// Reads through GetData, so a row outside the cached window is a placeholder and gives
        /// BadSecurity.
        /// </summary>
        public Security GetRowSecurity(int row)
        {
            var item = GetData(row, 1).FirstOrDefault()?.SourceObject;
            return item is HotThemeStockModel model ? model.Security : Security.BadSecurity;
        }

        /// <summary>
        /// Every change of the visible rows starts a fresh request; a request whose window has
        /// moved on is dropped by the window checks.
        /// </summary>
        public void OnVisibleRowsChanged(object sender, VisibleRowsChangedEventArgs e)
        {
            RequestDataAsync();
        }
    }
}
