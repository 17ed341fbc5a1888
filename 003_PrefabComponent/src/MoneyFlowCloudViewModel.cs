/*
 * Loads money-flow rankings from the Privotec data server and turns them into two word-cloud
 * lists, inflow and outflow, for a view to draw. The flow runs from LoadFlowDataAsync to
 * FetchRealItemsAsync (sort requests, then a realtime request) to SplitAndSet, which assigns
 * weights and industry ranks and then calls SetItems. SetItems refills the observable collections
 * and raises RenderRequested. Start loads once and starts a 60-second DispatcherTimer. Each tick
 * reloads only while the market is in trading or auction time and the component is visible. Click
 * handlers broadcast the chosen security or open its quotation page.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Privotec.Core;
using Privotec.Core.DataModel;
using PrefabComponent.Base;
using PrefabComponent.Plugin.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using Blocks = Privotec.DataModel.Business.Blocks;
using Fields = Privotec.DataModel.Business.QuoteFields;

namespace PrefabComponent;

public class MoneyFlowCloudViewModel : BaseViewModel
{
    private readonly MoneyFlowCloudSettingViewModel _setting;
    private readonly IPluginMessageCenter _pluginMessageCenter;
    /// <summary>
    /// Created unstarted and given its interval and handler by InitializeTimer; only Start and
    /// OnVisibilityChanged start it.
    /// </summary>
    private readonly DispatcherTimer _pollingTimer = new DispatcherTimer();
    /// <summary>
    /// Written by OnVisibilityChanged and read inside the thread-pool task started by each timer
    /// tick, so a hidden component skips the reload even if a tick was already queued.
    /// </summary>
    private bool _isVisible = true;
    private string? _errorText;


    /// <summary>
    /// Raised by SetItems only after both collections and ErrorText are updated, so a handler sees
    /// a consistent snapshot.
    /// </summary>
    public event Action? RenderRequested;
    public ObservableCollection<MoneyFlowCloudItem> InflowItems { get; } = new();
    public ObservableCollection<MoneyFlowCloudItem> OutflowItems { get; } = new();

    /// <summary>
    /// 资金总流入板块排名（按板块聚合，top3）。
    /// </summary>
    public List<IndustryRankInfo> InflowIndustries { get; private set; } = new();

    /// <summary>
    /// 资金总流出板块排名（按板块聚合，top3）。
    /// </summary>
    public List<IndustryRankInfo> OutflowIndustries { get; private set; } = new();

    public string? ErrorText
    {
        get => _errorText;
        private set => SetProperty(ref _errorText, value);
    }

    protected IFrameMenuCreator? SystemMenu { get; set; }

    /// <summary>
    /// Only wires the timer; no data is loaded and polling does not begin until Start is called.
    /// </summary>
    public MoneyFlowCloudViewModel(MoneyFlowCloudSettingViewModel setting,
            IFrameMenuCreator? menu,
            IPluginMessageCenter msgCenter)
    {
        _setting = setting;
        SystemMenu = menu;
        _pluginMessageCenter = msgCenter;
        InitializeTimer();
    }

    /// <summary>
    /// 加载资金流向数据 - 从 Privotec 数据服务器获取板块/个股资金流向
    /// </summary>
    public async Task LoadFlowDataAsync(string indexType)
    {
        PrefabLogger?.Debug($"开始获取资金流向数据, indexType={indexType}");

        // An unrecognised index type falls back to 20 (see ParseTopN).
        var top = ParseTopN(indexType);
        List<MoneyFlowCloudItem>? items = null;
        bool dataError = false;

        try
        {
            items = await FetchRealItemsAsync(top);
        }
        catch (Exception ex)
        {
            PrefabLogger?.Error($"LoadFlowDataAsync 取真实数据失败: {ex.Message}");
            dataError = true;
        }

        // An exception or a null result shows the error text, but an empty list with no failure
        // clears the cloud without an error message.
        if (dataError || items == null || items.Count == 0)
        {
            PrefabLogger?.Info("真实资金流向数据异常为空");
            SetItems(null, null, dataError || items == null);
            return;
        }

        SplitAndSet(items, top);
    }

    // 先用 Sort 取资金流入/流出前 N，去重后再用 Realtime 取名称、涨幅与涨跌停状态

    private async Task<List<MoneyFlowCloudItem>?> FetchRealItemsAsync(int top)
    {
        var items = new List<MoneyFlowCloudItem>();

        // 根据数据模式选择 Sort block
        bool isStock = _setting.DataMode == "个股资金";
        // Stock mode ranks the A-share block by the money field; any other mode ranks the sector
        // block, and no industry ranking is built later.
        var sortBlock = isStock ? Blocks.sh_sz_a : Blocks.ths_hszs_bk;
        var moneyField = Fields.DDE_MONEY;

        // ① 主力流入前 N
        var inflowSecs = await RequestSortedSecuritiesAsync(sortBlock, moneyField, SortOrder.desc, top);

        // ② 主力流出前 N（反向）
        var otherSecs = await RequestSortedSecuritiesAsync(sortBlock, moneyField, SortOrder.asc, top);
        // A failed sort request on either side gives null, which LoadFlowDataAsync treats as a
        // data error; an empty result is not an error.
        if (inflowSecs == null || otherSecs == null)
            return null;

        // ③ 合并去重
        var allSecurities = inflowSecs.Concat(otherSecs)
            .GroupBy(s => s.ToString())
            .Select(g => g.First())
            .ToList();

        if (allSecurities.Count == 0)
        {
            PrefabLogger?.Warning("资金流向 Sort 数据为空");
            return items;
        }

        // ④ Realtime 获取详细数据
        var realtimeFields = new List<QuoteField>
        {
            Fields.security_name,    // 名称
            moneyField,               // 主力流入
            Fields.rise_percentage,   // 涨幅
            Fields.latest,            // 最新价（判断涨停/跌停）
            Fields.upperlim,          // 涨停价
            Fields.lowerlim,          // 跌停价
            Fields.ask_price_1,       // 卖一价
            Fields.bid_price_1,       // 买一价
            Fields.stop_brand,        // 停止标志
        };

        // 个股模式额外请求行业字段用于聚合
        if (isStock)
            realtimeFields.Add(Fields.industry);

        var realtimeParam = DataAccessor.ParameterFactory.Realtime.Create(allSecurities, realtimeFields);
        var realtimeResult = await DataAccessor.RequestRealtimeDataAsync(realtimeParam);

        if (realtimeResult == null)
        {
            PrefabLogger?.Warning("资金流向 Realtime 数据为空");
            return items;
        }

        // Each security is parsed on its own, so a failure on one is logged and skipped rather
        // than losing the whole batch. Entries with no name or with a money value of exactly zero
        // are dropped.
        foreach (var sec in allSecurities)
        {
            try
            {
                string? name = realtimeResult.GetStringValue(sec, Fields.security_name);
                if (string.IsNullOrEmpty(name))
                    continue;

                double moneyVal = realtimeResult.GetDoubleValue(sec, moneyField);
                if (moneyVal == 0) continue;

                double chg = SafeDouble(realtimeResult, sec, Fields.rise_percentage);
                string? limit = DetectLimit(realtimeResult, sec);
                string? industry = null;

                if (isStock)
                {
                    // The industry field is read defensively; if it fails, the stock is kept with
                    // a null industry and is left out of industry ranking.
                    try { industry = realtimeResult.GetStringValue(sec, Fields.industry); }
                    catch { industry = null; }
                }

                items.Add(new MoneyFlowCloudItem
                {
                    Id = sec.ToString() ?? "",
                    Name = name!,
                    MoneyValue = moneyVal,
                    Chg = chg,
                    Limit = limit,
                    Industry = industry
                });
            }
            catch (Exception ex)
            {
                PrefabLogger?.Error($"解析 {sec} 资金数据出错: {ex.Message}");
            }
        }

        return items;
    }

    /// <summary>
    /// 排序请求辅助：sortBlock 按 moneyField 从高到低/低到高排序，取前 take 只
    /// </summary>
    private async Task<List<Security>?> RequestSortedSecuritiesAsync(Block sortBlock, QuoteField moneyField, SortOrder order, int take)
    {
        // Asks for rows from offset 0 to take, sorted by the money field in the given order.
        var sortParam = DataAccessor.ParameterFactory.Sort.Create(sortBlock, moneyField, order, 0, take);
        var result = await DataAccessor.RequestSortDataAsync(sortParam);
        // Null is returned for any bad or non-normal reply, so callers can tell failure apart from
        // an empty result. A normal reply with no securities list gives an empty list.
        if (result == null || result.IsBad || result.ErrorCode != Privotec.Core.Interfaces.DataAccess.Business.BussinessResponseCode.Normal) return null;
        return result?.securities?.ToList() ?? new List<Security>();
    }

    private static double SafeDouble(Privotec.Core.Interfaces.Reponse.IRealtimeReplyData data,
        Security sec, QuoteField field)
    {
        try
        {
            var val = data.GetDoubleValue(sec, field);
            // NaN and exceptions both become 0.0. DetectLimit relies on this because a zero price
            // fails its positive-price check.
            return double.IsNaN(val) ? 0.0 : val;
        }
        catch { return 0.0; }
    }

    private static string? SafeString(Privotec.Core.Interfaces.Reponse.IRealtimeReplyData data,
        Security sec, QuoteField field)
    {
        try { return data.GetStringValue(sec, field); }
        catch { return null; }
    }

    /// <summary>
    /// 根据实时报价判断涨停/跌停/正常
    /// </summary>
    private static string? DetectLimit(Privotec.Core.Interfaces.Reponse.IRealtimeReplyData data, Security sec)
    {
        var latest  = SafeDouble(data, sec, Fields.latest);
        var upperlim = SafeDouble(data, sec, Fields.upperlim);
        var lowerlim = SafeDouble(data, sec, Fields.lowerlim);
        var ask      = SafeDouble(data, sec, Fields.ask_price_1);
        var bid      = SafeDouble(data, sec, Fields.bid_price_1);
        var brand    = SafeString(data, sec, Fields.stop_brand);
        // Only brands at least two characters long are inspected, and only their first character
        // is used; anything shorter gives an empty code, which counts as not "H".
        string brandCode = brand != null && brand.Length >= 2 ? brand.Substring(0, 1) : "";

        bool notStStock = string.IsNullOrEmpty(brandCode) || brandCode != "H";

        // All three reference prices must be positive before any limit is reported; otherwise the
        // result is null. For example, latest 11.00 with upper limit 11.00 and ask 0 gives "up".
        if (latest > 0 && upperlim > 0 && lowerlim > 0)
        {
            // 涨停：卖一价为 0 且最新价 >= 涨停价
            if (latest >= upperlim && ask == 0 && notStStock) return "up";
            // 跌停：买一价为 0 且最新价 <= 跌停价
            if (latest <= lowerlim && bid == 0 && notStStock) return "down";
        }
        return null;
    }

    private void SplitAndSet(List<MoneyFlowCloudItem> items, int top)
    {
        // Items with a zero money value were already dropped, so every item lands in at most one
        // list. Outflows are ordered most negative first, so both lists put the largest absolute
        // flow at the head.
        var inflows = items.Where(x => x.MoneyValue > 0).OrderByDescending(x => x.MoneyValue).Take(top).ToList();
        var outflows = items.Where(x => x.MoneyValue < 0).OrderBy(x => x.MoneyValue).Take(top).ToList();

        AssignWeights(inflows);
        AssignWeights(outflows);
        ComputeIndustryRanks(inflows, outflows);

        PrefabLogger?.Info($"资金流向: 流入 {inflows.Count} 支, 流出 {outflows.Count} 支");
        // The error flag is set only when both sides came out empty.
        SetItems(inflows, outflows, inflows.Count == 0 && outflows.Count == 0);
    }

    /// <summary>
    /// 分别计算流入和流出区域的板块排名（各自 top3）。
    /// 例如：流入区域中传媒是第1，不影响流出区域中传媒的排名；反之亦然。
    /// </summary>
    private void ComputeIndustryRanks(List<MoneyFlowCloudItem> inflows, List<MoneyFlowCloudItem> outflows)
    {
        // Same mode test as FetchRealItemsAsync; only stock mode has industry data to aggregate.
        bool isStock = _setting.DataMode == "个股资金";

        // 先清零所有板块排名
        foreach (var item in inflows.Concat(outflows))
            item.IndustryRank = 0;

        if (!isStock)
        {
            InflowIndustries = new List<IndustryRankInfo>();
            OutflowIndustries = new List<IndustryRankInfo>();
            return;
        }

        InflowIndustries = RankIndustriesWithin(inflows);
        OutflowIndustries = RankIndustriesWithin(outflows);
    }

    /// <summary>
    /// 对指定列表内的个股按板块聚合排名（只取 top3）
    /// 排名从1开始写回 IndustryRank 字段
    /// </summary>
    private static List<IndustryRankInfo> RankIndustriesWithin(List<MoneyFlowCloudItem> list)
    {
        var result = new List<IndustryRankInfo>();

        // Industries are ranked by how many stocks in this list belong to them, and ties are
        // ordered by industry name. For example, A:3, B:3, C:1, D:1 gives A=1, B=2, C=3, and D's
        // stocks keep rank 0.
        var ranked = list
            .Where(x => !string.IsNullOrEmpty(x.Industry))
            .GroupBy(x => x.Industry!)
            .Select(g => new { Industry = g.Key, Count = g.Count() })
            .OrderByDescending(x => x.Count)
            .ThenBy(x => x.Industry)
            .Take(3)
            .ToList();

        var indMap = new Dictionary<string, int>();
        for (int i = 0; i < ranked.Count; i++)
        {
            var rank = i + 1;
            indMap[ranked[i].Industry] = rank;
            result.Add(new IndustryRankInfo
            {
                Rank = rank,
                Industry = ranked[i].Industry,
                Count = ranked[i].Count
            });
        }

        // 写回排名到个股
        foreach (var item in list)
        {
            // Writes the rank onto the shared item objects, which ComputeIndustryRanks zeroed
            // beforehand.
            if (!string.IsNullOrEmpty(item.Industry) && indMap.TryGetValue(item.Industry!, out var r))
                item.IndustryRank = r;
        }

        return result;
    }

    /// <summary>
    /// 根据资金流大小对列表里的 item 打 1-10 权重（按绝对值线性映射）
    /// </summary>
    private static void AssignWeights(List<MoneyFlowCloudItem> list)
    {
        if (list.Count == 0) return;

        // The weight depends on where an item falls between the smallest and largest absolute flow
        // in its own list, so inflow and outflow weights are scaled separately.
        double max = list.Max(x => Math.Abs(x.MoneyValue));
        double min = list.Min(x => Math.Abs(x.MoneyValue));
        double range = max - min;

        foreach (var item in list)
        {
            // When all values are equal, the range is 0 and every item gets the top weight of 10.
            // Example: values 100, 55 and 10 give range 90; 55 has ratio 0.5, so 1 + 4.5 = 5.5,
            // which Math.Round rounds to even, giving 6. The 100 gets 10 and the 10 gets 1.
            double ratio = range > 0 ? (Math.Abs(item.MoneyValue) - min) / range : 1.0;
            item.Weight = (int)Math.Round(1 + ratio * 9);
            if (item.Weight < 1) item.Weight = 1;
            if (item.Weight > 10) item.Weight = 10;
        }
    }

    /// <summary>
    /// A single click broadcasts the security to the plugin message group for linked components.
    /// Missing or unparsable ids are ignored, and any exception is logged instead of thrown.
    /// </summary>
    internal void OnWordClicked(MoneyFlowCloudItem item)
    {
        try
        {
            if (item == null || string.IsNullOrEmpty(item.Id)) return;
            var security = Security.FromString(item.Id);
            if (Security.IsNullOrBad(security)) return;

            PrefabLogger?.Debug($"MoneyFlowCloud linkage: {item.Name}({item.Id})");
            _pluginMessageCenter?.CastMessageToGroup(new Plugin.Interface.CastSecurityMessage(security));
        }
        catch (Exception ex) { PrefabLogger?.Error($"OnWordClicked error: {ex.Message}"); }
    }

    /// <summary>
    /// A double click opens the quotation page, passing the security under the "Security" key. Each
    /// link in the context chain may be null, in which case nothing happens.
    /// </summary>
    internal void OnWordDoubleClicked(MoneyFlowCloudItem item)
    {
        try
        {
            if (item == null || string.IsNullOrEmpty(item.Id)) return;
            var security = Security.FromString(item.Id);
            if (Security.IsNullOrBad(security)) return;

            PrefabLogger?.Debug($"MoneyFlowCloud navigate: {item.Name}({item.Id})");
            var args = new Dictionary<string, object> { ["Security"] = security };
            PrivotecContext?.GetInterface<Privotec.Context.IPageCommand>()?.MainScreen?.GotoPage(Privotec.Context.PageLocations.QuotationPage, args);
        }
        catch (Exception ex) { PrefabLogger?.Error($"OnWordDoubleClicked error: {ex.Message}"); }
    }

    /// <summary>
    /// Example: "Top40" gives 40; anything other than the three listed strings, including null,
    /// gives 20.
    /// </summary>
    private static int ParseTopN(string s) => s switch { "Top10" => 10, "Top20" => 20, "Top40" => 40, _ => 20 };

    /// <summary>
    /// Public so callers can push lists directly; a null list is treated as empty. The collections
    /// are always cleared, so a failed load leaves the cloud blank rather than showing old words.
    /// </summary>
    public void SetItems(IEnumerable<MoneyFlowCloudItem>? inflow,
        IEnumerable<MoneyFlowCloudItem>? outflow, bool isDataError = false)
    {
        InflowItems.Clear();
        foreach (var item in inflow ?? Enumerable.Empty<MoneyFlowCloudItem>())
            InflowItems.Add(item);

        OutflowItems.Clear();
        foreach (var item in outflow ?? Enumerable.Empty<MoneyFlowCloudItem>())
            OutflowItems.Add(item);

        ErrorText = isDataError ? "数据异常，请稍后再试" : null;
        RenderWords();
    }

    public void RenderWords()
    {
        RenderRequested?.Invoke();
    }

    public void OnVisibilityChanged(bool isVisible)
    {
        try
        {
            // Showing the component starts the timer even if Stop was called earlier; there is no
            // immediate reload, so fresh data waits for the next tick.
            _isVisible = isVisible;
            if (isVisible)
            {
                _pollingTimer.Start();
                PrefabLogger?.Debug("MoneyFlowCloud: Polling timer resumed after visibility change");
            }
            else
            {
                _pollingTimer.Stop();
                PrefabLogger?.Debug("MoneyFlowCloud: Component hidden, polling timer stopped");
            }
        }
        catch (Exception ex) { PrefabLogger?.Error($"OnVisibilityChanged: {ex.Message}"); }
    }

    private void InitializeTimer()
    {
        _pollingTimer.Interval = TimeSpan.FromSeconds(60);
        _pollingTimer.Tick += OnPollingTimerTick;
    }

    /// <summary>
    /// The work runs on the thread pool so that market-time and data requests do not block the
    /// dispatcher. The task is discarded, so its exceptions are only logged.
    /// </summary>
    private void OnPollingTimerTick(object sender, EventArgs e)
    {
        _ = Task.Run(async () =>
        {
            try
            {
                // If the market time manager is missing or throws, both flags stay false and the
                // tick does nothing.
                bool inTradeTime = false, inAuction = false;
                try
                {
                    var today = DataAccessor.ContextProvider.ServerTime;
                    var mtm = PrivotecContext?.GetInterface<Privotec.Context.IMarketTimeManager>();
                    if (mtm != null)
                    {
                        inTradeTime = await mtm.IsInTradeTime(today, Security.FromString("USZA300033"));
                        inAuction = await mtm.IsInAutionTime(today, Security.FromString("USZA300033"));
                    }
                }
                catch { }
                if (!inTradeTime && !inAuction) return;
                if (_isVisible)
                    await LoadFlowDataAsync(_setting.IndexType);
            }
            catch (Exception ex) { PrefabLogger?.Error($"Polling: {ex.Message}"); }
        });
    }

    /// <summary>
    /// Async void, so errors can only surface through the catch. The first load finishes before the
    /// timer starts, and the enabled check stops a repeated Start from restarting a running timer.
    /// </summary>
    public override async void Start()
    {
        try
        {
            await LoadFlowDataAsync(_setting.IndexType);
            if (!_pollingTimer.IsEnabled)
                _pollingTimer.Start();
        }
        catch (Exception ex) { PrefabLogger?.Error($"Start: {ex.Message}"); }
    }

    /// <summary>
    /// Stops the polling; Start loads again and restarts it.
    /// </summary>
    public override void Stop()
    {
        _pollingTimer.Stop();
    }
}

/// <summary>
/// 板块资金排名信息
/// </summary>
public class IndustryRankInfo
{
    /// <summary>排名</summary>
    public int Rank { get; set; }

    /// <summary>板块名称</summary>
    public string Industry { get; set; }

    /// <summary>入选个股数</summary>
    public int Count { get; set; }
}
