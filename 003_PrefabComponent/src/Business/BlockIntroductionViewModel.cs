/*
 * Shows a market block (an index or industry-tree security): its name with year-to-date change,
 * its F10 introduction text and tags for its top risers, and serves the same data as JSON through
 * one MCP action. Setting Security calls Update, which tears down the previous state with Stop and
 * then loads the name and YTD. It then fetches the leaders by a sort request, and assigning
 * LeadStocks builds the tag models, redraws the tags and subscribes to pushes for those stocks.
 * After that, System.Timers timers refresh the YTD text and the leader list, pushes keep each
 * tag's percentage and limit-up labels current, and a global timer callback reloads the
 * introduction. Every timed refresh runs only while IsInTradeTime reports true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Media;
using Privotec.Context;
using Privotec.Context.Interface.MCP;
using Privotec.Core;
using Privotec.Core.Interfaces.DataAccess.Business;
using Privotec.Core.Interfaces.Interface;
using Privotec.Core.Interfaces.Interface.Models;
using Privotec.Core.Interfaces.Interface.Reponse;
using Privotec.Core.Interfaces.Model;
using Privotec.Core.Interfaces.Reponse;
using Privotec.DataModel.Business;
using Privotec.Measurablity;
using Privotec.UI;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using PrefabComponent.Base;
using PrefabComponent.Plugin.Interface;
using PrefabComponent.Util;
using PrefabComponent.ViewModel;
using CommunityToolkit.Mvvm.ComponentModel;

namespace PrefabComponent.Business;

public partial class BlockIntroductionViewModel : BaseViewModel, ITimerCallBackSettable, IMcpActionProvider
{
    /// <summary>
    /// Bound display model; the CommunityToolkit generator exposes it as the Model property used
    /// throughout this class.
    /// </summary>
    [ObservableProperty]
    private BlockIntroductionModel model = new BlockIntroductionModel();

    /// <summary>
    /// Holds one MultiTagsViewModel per leading stock; UpdateMultiTagsViewModel rebuilds it and the
    /// push path edits its items in place.
    /// </summary>
    [ObservableProperty]
    private MultiTagsCollectionViewModel multiTagsCollectionViewModel = new();
    

    /// <summary>
    /// Per-leader quote state. UpdateStockTagModel replaces the whole list rather than mutating it;
    /// the push handler, the tag rebuild and GetComponentData all read it.
    /// </summary>
    private List<StockTagModel> _stockTagModels = new List<StockTagModel>();

    /// <summary>
    /// Number of top risers requested from the sort in UpdateLeadStocks.
    /// </summary>
    private int _leadStockCount = 3;
    /// <summary>
    /// Interval passed to the global timer registration in Update, which drives
    /// TimerElapedCallBack.
    /// </summary>
    private int _blockIntroductionTimerEllapsed = 300;
    private int _limitUpFieldTimerEllapsed = 3;
    /// <summary>
    /// Seconds between YTD refreshes; InitTimer multiplies by 1000, so 8 becomes 8000 ms.
    /// </summary>
    private int _ytdTimerEllapsed = 8;
    /// <summary>
    /// Seconds between lead-stock re-sorts, converted to milliseconds the same way.
    /// </summary>
    private int _leadStocksTimerEllapsed = 8;
    private Timer _requestLeadStocksTimer;
    private Timer _requestYTDTimer;

    /// <summary>
    /// Assigning a list equal in sequence to the current one does nothing, so a periodic re-sort
    /// that returns the same leaders keeps the existing timer, tags and subscription.
    /// </summary>
    public List<Security> LeadStocks
    {
        get { return _leadStocks; }
        set
        {
            if (!_leadStocks.SequenceEqual(value)) //行情返回的领涨股要更新，在请求中也要根据新领涨股作出请求
            {
                _leadStocks = value;
                // Recreating the timer restarts its countdown; when called from
                // LeadStockRequestCallBack this replaces the very timer that raised the event.
                InitLeadStocksTimer();
                // UpdateStockTagModel is async and not awaited here, so the setter returns before
                // the quote request finishes.
                UpdateStockTagModel();
            }
        }
    }

    /// <summary>
    /// 鼠标进入的Action
    /// </summary>
    public Action<object, string> KeyMouseEnterAction { get; set; }
    /// <summary>
    /// 鼠标离开的Action
    /// </summary>
    public Action<object, string> KeyMouseLeaveAction { get; set; }
    /// <summary>
    /// 鼠标点击的Action
    /// </summary>
    public Action<string> KeyMouseDownAction { get; set; }

    /// <summary>
    /// Formats as "market:code" so UpdateBlockIntroduction can match reply entries by Code; returns
    /// an empty string for a null or bad security.
    /// </summary>
    public string SecurityCode
    {
        get
        {
            if (Security.IsNullOrBad(_security))
            {
                return string.Empty;
            }
            return string.Format("{0}:{1}", Security.Market.OldIdOrNewMarket, Security.Code);
        }
    }

    public Security Security
    {
        get { return _security; }
        set
        {
            // Rejected values leave the current block and its timers untouched; an accepted value
            // calls Update without awaiting it.
            if (value != Security.BadSecurity && IsRightSecurity(value))
            {
                _security = value;
                Update();
            }
        }
    }

    private void InitLeadStocksTimer()
    {
        // System.Timers.Timer repeats by default and raises Elapsed on a thread-pool thread, so
        // the callback can run concurrently with UI work.
        InitTimer(ref _requestLeadStocksTimer, _leadStocksTimerEllapsed);
        _requestLeadStocksTimer.Elapsed += LeadStockRequestCallBack;
        _requestLeadStocksTimer.Start();
    }

    private void InitYTDTimer()
    {
        InitTimer(ref _requestYTDTimer, _ytdTimerEllapsed);
        _requestYTDTimer.Elapsed += YTDRequestCallBack;
        _requestYTDTimer.Start();
    }

    private void InitTimer(ref Timer timer, int ellapsed)
    {
        // The old timer is stopped and closed before replacement, so two timers never fire for the
        // same job.
        timer?.Stop();
        timer?.Close();
        timer = null;
        timer = new Timer(ellapsed * 1000);
    }

    /// <summary>
    /// Starts as BadSecurity, which IsRightSecurity rejects, so nothing is requested until a valid
    /// block is assigned.
    /// </summary>
    private Security _security = Security.BadSecurity;
    /// <summary>
    /// Last name received for the block; it is kept when a later request fails, so the fallback
    /// text still shows the name.
    /// </summary>
    private string _blockName = string.Empty;
    private List<Security> _leadStocks = new List<Security>();
    /// <summary>
    /// Live push subscriptions; UnSubscribe detaches and closes each one, and UpdateStockTagModel
    /// keeps at most one by unsubscribing before it subscribes again.
    /// </summary>
    private readonly List<IPushWrapper<IRealtimeSubScribeData>> _pushJobs = new List<IPushWrapper<IRealtimeSubScribeData>>();

    /// <summary>
    /// 用于更新板块基础数据（涨跌幅，跌涨停数等）
    /// </summary>
    private readonly List<QuoteField> _requestFields = new List<QuoteField>()
    {
        QuoteFields.full_code,
        QuoteFields.security_name,
        QuoteFields.rise_percentage,
        QuoteFields.RiseLimitState,
        QuoteFields.RiseLimitType,
        QuoteFields.latest,
        QuoteFields.upperlim
    };

    /// <summary>
    /// 初始化最近一次行情（请求数据）后产生变化的字段集，用于从行情请求后更新tagViewModel
    /// </summary>
    private readonly List<QuoteField> _updatedFields = new List<QuoteField>()
    {
        QuoteFields.rise_percentage,
        QuoteFields.RiseLimitState,
        QuoteFields.RiseLimitType,
        QuoteFields.latest,
        QuoteFields.upperlim
    };
    /// <summary>
    /// 推送更新字段，用于更新tag上的涨停信息以及领涨股涨跌幅
    /// </summary>
    private List<QuoteField> _subscribeParameters = new List<QuoteField>()
    {
        QuoteFields.rise_percentage,
        QuoteFields.upperlim,
        QuoteFields.latest,
        QuoteFields.ask_price_1
    };

    private object lockObj = new object();
    
    /// <summary>
    /// Passed as the extra header dictionary on the F10 introduction query.
    /// </summary>
    private readonly Dictionary<string, string> _sourceIdDic = new Dictionary<string, string> {{"Source-Id", "privotec-block-brief-info"}};

    /// <summary>
    /// Uses the small theme font for all three text areas and localises the fallback text shown
    /// when no introduction exists.
    /// </summary>
    public BlockIntroductionViewModel()
    {
        Model.TitleFontSize = Theme.Fonts[FontKeys.Small];
        Model.BlockIntroductionFontSize = Theme.Fonts[FontKeys.Small];
        Model.LeadingStockFontSize = Theme.Fonts[FontKeys.Small];
        Model.BadIntroduction = Theme.Languages.GetCurrentLanguageText("暂无解析");
    }

    /// <summary>
    /// Detaches the handler before closing, so a late push from a closed job cannot reach
    /// ParsePushData.
    /// </summary>
    internal void UnSubscribe()
    {
        foreach (var job in _pushJobs)
        {
            job.ParseDataPushed -= ParsePushData;
            job.Close();
        }

        _pushJobs.Clear();
    }

    /// <summary>
    /// The returned wrapper is stored so UnSubscribe can later close it.
    /// </summary>
    private void Subscribe(List<Security> securities, List<QuoteField> fields)
    {
        var request = DataAccessor.ParameterFactory.Realtime.Create(securities, fields);
        var pushWrapper = DataAccessor.SubscribeRealtime(request);
        pushWrapper.ParseDataPushed += ParsePushData;
        _pushJobs.Add(pushWrapper);
    }

    /// <summary>
    /// Walks the current leaders and forwards only those present in this push; the values are read
    /// with _subscribeParameters, which include ask_price_1 for GetLimitUPState.
    /// </summary>
    private void ParsePushData(IPushWrapper<IRealtimeSubScribeData> wrapper,
        IRealtimeSubScribeData data)
    {
        foreach (var leadStock in LeadStocks)
        {
            if (data.IsExists(leadStock))
            {
                var leadStocksData = data.GetDoubleValues(leadStock, _subscribeParameters);
                // Started without awaiting, so several pushes can be handled while an earlier
                // limit-up request is still pending.
                UpdateViewModelByPushData(leadStocksData, leadStock);
            }
        }
    }

    /// <summary>
    /// Updates one leader in place. It finds the StockTagModel and the matching tag, whose
    /// Extension string is parsed back with Security.FromString. If the limit-up state derived from
    /// the push differs from the stored one, it re-requests the state and type texts. It then
    /// rebuilds the tag labels, applies the push's rise percentage and rewrites the tag value text.
    /// </summary>
    private async Task UpdateViewModelByPushData(IDictionary<QuoteField, double> leadStocksData, Security security)
    {
        var model = _stockTagModels
            .FirstOrDefault(it => it.Security.Equals(security));

        if (model != null)
        {
            // 不能删除后在添加，要不然tags里的索引会乱
            var updateViewModel = MultiTagsCollectionViewModel.MultiTagsCollection
                .FirstOrDefault(it => it != null &&
                                      !String.IsNullOrEmpty(
                                          it.MultiTagsModel.Extension) &&
                                      Security.FromString(
                                          it.MultiTagsModel.Extension) ==
                                      security);

            if (updateViewModel != null)
            {
                // Tags are cleared on every push for a matched tag and rebuilt by SetLimitTag
                // below from the model, so a push with no state change keeps the last labels.
                updateViewModel.MultiTagsModel.Tags?.Clear();
                var currentLimitUpValue = GetLimitUPState(leadStocksData);

                // The extra request runs only on a transition, for example false to true when the
                // last price reaches the limit, not on every tick.
                if (model.IsLimitUp != currentLimitUpValue)
                {
                    model.IsLimitUp = currentLimitUpValue;
                    await UpdateMultiTagV3Data(security, model);
                }
                SetLimitTag(ref updateViewModel, model);
            }

            // Runs even if no tag was found, so the model keeps the latest percentage for a later
            // rebuild or for GetComponentData.
            UpdateMultiTagsModel(model, leadStocksData);
            UpdateSingleTagViewModel(model);
        }
    }

    /// <summary>
    /// 更新涨跌幅字段以外的MultiTagV3字段
    /// </summary>
    /// <param name="security"></param>
    /// <param name="model"></param>
    private async Task UpdateMultiTagV3Data(Security security, StockTagModel model)
    {
        //通过请求拿到两个字段同时请求的文案，通过推送只拿取value，如果跟请求出来的文案出现不一致的情况，就通过请求拿数据
        var requestFields = new List<QuoteField>()
        {
            QuoteFields.RiseLimitState,
            QuoteFields.RiseLimitType
        };

        // Requests only the limit state and type for this single security; on a null reply the
        // model keeps its previous labels.
        var request =
            DataAccessor.ParameterFactory.Realtime.Create(
                new List<Security>() {security}, requestFields);
        var data = await DataAccessor?.RequestRealtimeDataAsync(request);

        if (data != null && data.Data != null)
        {
            var dataDic = data.GetDoubleValues(security, requestFields);
            UpdateMultiTagsModel(model, dataDic);
        }
    }

    /// <summary>
    /// 通过推送获取最新价和涨停价是否相同判断该股票是否涨停，为了保证实时性
    /// </summary>
    /// <param name="leadStocksData"></param>
    /// <returns></returns>
    private bool GetLimitUPState(IDictionary<QuoteField, double> leadStocksData)
    {
        // Returns false unless all three values are present. Otherwise the stock counts as
        // limit-up when the last price is at or above the upper limit and there is no first ask,
        // shown as NaN or 0. For example, latest 11.00, upper limit 11.00 and ask NaN gives true,
        // while an ask of 11.00 gives false.
        if (leadStocksData.TryGetValue(QuoteFields.latest, out var lastState) 
            && leadStocksData.TryGetValue(QuoteFields.upperlim, out var upperLim) 
            && leadStocksData.TryGetValue(QuoteFields.ask_price_1, out var askPrice))
        {
            return (lastState >= upperLim) && (double.IsNaN(askPrice) || askPrice == 0);
        }
        return false; 
    }

    /// <summary>
    /// Resolved from the context on every access rather than cached.
    /// </summary>
    private IDisplaySchemeManager _displaySchemeManager =>
        PrivotecContextHelper.PrivotecContext.GetInterface<IDisplaySchemeManager>();

    private string GetRisePercentageText(Security security, double percentageValue)
    {
        return _displaySchemeManager.FieldTextConverter.PercentageToText(security,
            QuoteFields.rise_percentage, percentageValue);
    }

    private string GetYTDText(Security security, double nczj)
    {
        // Formats with two decimal places through the scheme's percentage converter.
        return _displaySchemeManager.FieldTextConverter.PercentageToText(security,
            QuoteFields.NCZJ, nczj, 2);
    }

    private string GetYTDBrushKey(Security security, double nczj)
    {
        // Colour is chosen by comparing the value with base 0 for the current Security property.
        return _displaySchemeManager.ColorKeyConverter.GetCompareBaseBrush(Security, QuoteFields.NCZJ, nczj, 0);
    }

    private string GetSecurityBrushKey(Security security, Dictionary<Field, object> data)
    {
        // Asks the scheme for the stock-name colour under the "StockCode" key, passing the name as
        // field data.
        return _displaySchemeManager.ColorKeyConverter.GetColor(security, QuoteFields.security_name, "StockCode", data);
    }

    private bool IsRightSecurity(Security security)
    {
        if (security == null || security.Market.IsBad)
        {
            return false;
        }
        else
        {
            // Only the ThsIndex and ThsTreeIndustry markets are accepted as blocks; null or a bad
            // market is rejected.
            return security.Market.IsOneOf(Markets.ThsIndex, Markets.ThsTreeIndustry);
        }
    }

    private async Task UpdateBlockNameAndRisePercent()
    {
        List<QuoteField> requestFields = new List<QuoteField>()
        {
            QuoteFields.security_name,
            QuoteFields.NCZJ
        };
        // The security is captured before the await so a reply for a block that was replaced
        // meanwhile can be detected and dropped.
        var requestSecurity = Security;
        var request =
            DataAccessor?.ParameterFactory.Realtime.Create(
                requestSecurity, requestFields);
        var data = await DataAccessor?.RequestRealtimeDataAsync(request);
        // The highlight is reset to C2 before the staleness check, so it also resets when the
        // reply is discarded.
        Model.HighLightBrushKey = BrushKeys.C2;
        if (!requestSecurity.Equals(Security))
            return;

        string name = "--"; //需要显示的板块名称
        string ytdRatio = "--";
        // On success the name is stored and RefreshBlockYTD builds the full text. On failure the
        // full text uses the previously stored name with "--" for the YTD part.
        if (data != null && data.Data != null && data.Data.TryGetValue(
                requestSecurity,
                out var msgData))
        {
            if (msgData.TryGetValue(QuoteFields.security_name, out var nameObj))
            {
                name = nameObj.ToString();
                _blockName = name;
            }

            ytdRatio = RefreshBlockYTD(requestSecurity, data);
        }
        else
        {
            string temp = _blockName + "（年初至今：" + ytdRatio + "）";
            Model.BlockFullText = Theme.Languages.GetCurrentLanguageText(temp);
        }
    }

    /// <summary>
    /// Always returns the formatted text, and as side effects replaces BlockHighText with that
    /// single entry, sets the highlight brush and rebuilds BlockFullText from _blockName.
    /// </summary>
    private string RefreshBlockYTD(Security security, IRealtimeReplyData data)
    {
        string ytdRatio = "--";
        //更新年初至今
        var nczjValue = data.GetDoubleValue(security, QuoteFields.NCZJ);

        ytdRatio = GetYTDText(Security, nczjValue);
        // Falls back to C2 when formatting yields nothing or "--", so a missing value is not
        // coloured as a rise or fall.
        Model.HighLightBrushKey = !string.IsNullOrEmpty(ytdRatio) && ytdRatio != "--" ? GetYTDBrushKey(Security, nczjValue) : BrushKeys.C2;
        Model.BlockHighText.Clear();
        Model.BlockHighText.Add(ytdRatio);
        string blockName = _blockName + "（年初至今：" + ytdRatio + "）";
        Model.BlockFullText = Theme.Languages.GetCurrentLanguageText(blockName);
        return ytdRatio;
    }

    /// <summary>
    /// Always returns a non-null parameter; for a bad security or an empty sort reply its list is
    /// empty and its text is blank.
    /// </summary>
    private async Task<LeadStockParameter> UpdateLeadStocks()
    {
        LeadStockParameter leadStock = new LeadStockParameter();
        if (Security.IsNullOrBad(Security))
        {
            return leadStock;
        }

        // Sorts the block's members by rise percentage, descending, starting at offset 0 and
        // taking _leadStockCount entries, so the top three risers are returned.
        var sortParameter = DataAccessor.ParameterFactory.Sort.Create(Security,
            QuoteFields.rise_percentage, SortOrder.Decending, 0, _leadStockCount);
        
        var leadingStocksData =
            await DataAccessor.RequestSortDataAsync(sortParameter);

        if (leadingStocksData != null && leadingStocksData.securities?.Any() == true)
        {
            leadStock.LeadStocks = leadingStocksData.securities.ToList();
            leadStock.LeadingStockText = Theme.Languages.GetCurrentLanguageText("当日领涨股：");
        }

        return leadStock;
    }
    
    private async Task UpdateStockTagModel()
    {
        // With no leaders the previous tag models, tags and subscription are left as they are.
        if (!LeadStocks.Any())
        {
            return;
        }
        try
        {
            var request =
                DataAccessor.ParameterFactory.Realtime.Create(LeadStocks,
                    _requestFields);
            var data = await DataAccessor?.RequestRealtimeDataAsync(request);
    
            // 使用临时列表来构建新的StockTagModel列表
            var newStockTagModels = new List<StockTagModel>();
    
            // Securities missing from the reply are skipped, so the tag list can hold fewer
            // entries than LeadStocks while keeping their order.
            foreach (var security in LeadStocks)
            {
                var model = new StockTagModel()
                    { Security = security };
                if (data.IsExists(security))
                {
                    var dataDic = data.Data;
                    model.StockName = data.GetStringValue(security, QuoteFields.security_name);
                    //将model添加到临时列表中
                    newStockTagModels.Add(model);
                    var updatedDataDic = data.GetDoubleValues(security, _updatedFields);
                    // The limit-up flag and labels are seeded here from the request; later pushes
                    // only change them through UpdateViewModelByPushData.
                    model.IsLimitUp = GetLimitUPState(updatedDataDic);
                    UpdateMultiTagsModel(model, updatedDataDic);
                    
                }
            }
            // 在临时列表填充完成后，一次性更新类字段
            _stockTagModels = newStockTagModels;
            
            // The tags are redrawn before the new subscription exists, so pushes only update tags
            // that are already in the collection.
            UpdateMultiTagsViewModel();
            UnSubscribe();
            Subscribe(LeadStocks, _subscribeParameters);
        }
        catch (Exception ex)
        {
            // Failures are logged, and the previous push subscription is kept if the error
            // happened before UnSubscribe.
            ToolSet.Current.Logger.Error("UpdateStockTagModel: " + ex.Message + " : " + ex.StackTrace);
        }
    }

    /// <summary>
    /// Only the displayed percentage text is changed, so tag order and handlers stay intact.
    /// </summary>
    private void UpdateSingleTagViewModel(StockTagModel stockTagModel)
    {
        if (stockTagModel == null)
        {
            return;
        }
        var updateViewModel = MultiTagsCollectionViewModel.MultiTagsCollection
            .FirstOrDefault(it => it != null && !String.IsNullOrEmpty(it.MultiTagsModel.Extension) && Security.FromString(it.MultiTagsModel.Extension) == stockTagModel.Security);

        if (updateViewModel != null)
        {
            // Invoke blocks the calling push thread until the UI thread has applied the new text.
            Application.Current.Dispatcher.Invoke(() =>
            {
                updateViewModel.MultiTagsModel.Value =
                    GetRisePercentageText(stockTagModel.Security,
                        stockTagModel.RisePercentage);
            });
        }
    }

    /// <summary>
    /// Builds a fresh list with the status label first and the type label second; empty or null
    /// labels are left out, so the list can be empty.
    /// </summary>
    private void SetLimitTag(ref MultiTagsViewModel multiTagsViewModel, StockTagModel model)
    {
        multiTagsViewModel.MultiTagsModel.Tags = new List<string>();
        if (!String.IsNullOrEmpty(model.LimitUpStatus))
        {
            multiTagsViewModel.MultiTagsModel.Tags.Add(model.LimitUpStatus);
        }

        if (!String.IsNullOrEmpty(model.LimitUpType))
        {
            multiTagsViewModel.MultiTagsModel.Tags.Add(model.LimitUpType);
        }
    }

    /// <summary>
    /// Clears and refills the collection on the UI thread in _stockTagModels order. The security
    /// string stored in each tag is what the push path parses to find it again.
    /// </summary>
    public void UpdateMultiTagsViewModel()
    {
        Application.Current.Dispatcher.Invoke((() =>
        {
            MultiTagsCollectionViewModel.MultiTagsCollection.Clear();
            foreach (var model in _stockTagModels)
            {
                MultiTagsViewModel item = new MultiTagsViewModel();
                item.SetTagsInfo(model.StockName,
                    GetRisePercentageText(model.Security, model.RisePercentage),
                    model.Security.ToString(),
                    GetSecurityBrushKey(model.Security, new Dictionary<Field, object> 
                        {{QuoteFields.security_name, model.StockName}}), 
                    12);
                SetLimitTag(ref item, model);
                // Removing before adding keeps at most one copy of each handler on the item.
                item.KeyClickedAction -= OnClickLeadStockTag;
                item.KeyClickedAction += OnClickLeadStockTag;
                item.KeyMouseEnterAction -= OnMouseEnterLeadStockTag;
                item.KeyMouseEnterAction += OnMouseEnterLeadStockTag;
                item.KeyMouseLeaveAction -= OnMouseLeaveLeadStockTag;
                item.KeyMouseLeaveAction += OnMouseLeaveLeadStockTag;
                MultiTagsCollectionViewModel.MultiTagsCollection.Add(item);
            }
        }));
    }

    /// <summary>
    /// The three handlers forward tag events to the externally set actions, and do nothing when
    /// those actions are null.
    /// </summary>
    private void OnMouseLeaveLeadStockTag(object arg1, string arg2)
    {
        KeyMouseLeaveAction?.Invoke(arg1, arg2);
    }

    private void OnMouseEnterLeadStockTag(object arg1, string arg2)
    {
        KeyMouseEnterAction?.Invoke(arg1, arg2);
    }

    private void OnClickLeadStockTag(string obj)
    {
        KeyMouseDownAction?.Invoke(obj);
    }

    /// <summary>
    /// Updates the model in place. A status or type text is only overwritten when the converter
    /// yields something other than empty or "--", so an earlier label survives a missing value. The
    /// percentage is set whenever the key is present.
    /// </summary>
    private void UpdateMultiTagsModel(StockTagModel model, IDictionary<QuoteField, double> data)
    {
        if (model == null)
            return;

        if (data.TryGetValue(QuoteFields.RiseLimitState, out var riseLimitState))
        {
            string text = _displaySchemeManager.FieldTextConverter.GetText(model.Security, QuoteFields.RiseLimitState, riseLimitState);
            if (!String.IsNullOrEmpty(text) && text != "--")
            {
                model.LimitUpStatus = text;
            }
        }

        if (data.TryGetValue(QuoteFields.RiseLimitType, out var riseLimitType))
        {
            string text = _displaySchemeManager.FieldTextConverter.GetText(model.Security, QuoteFields.RiseLimitType, riseLimitType);
            if (!String.IsNullOrEmpty(text) && text != "--")
            {
                model.LimitUpType = text;
            }
        }

        if (data.TryGetValue(QuoteFields.rise_percentage, out var risePercentage))
        {
            model.RisePercentage = risePercentage;
        }
    }

    /// <summary>
    /// Queries the F10 introduction index as a snapshot for the current block and returns its text,
    /// or null when the security is bad, the reply is not successful, no entry matches
    /// SecurityCode, or the text is empty.
    /// </summary>
    private async Task<string> UpdateBlockIntroduction()
    {
        if (Security.IsNullOrBad(Security))
            return null;


        
        SpecificCodeSelectors specificCodeSelectors = DataAccessor.ParameterFactory.Builders.CreateSpecificCodeSelectors()
            .IncludeCodes(new List<Security> { Security }).Build();

        SpecificIndexes specificIndexes = DataAccessor.ParameterFactory.Builders.CreateSpecificIndexes()
            .Attributes(null)
            .TimeStamp("0")
            .TimeType("SNAPSHOT")
            .Build("F10-ind_decription");

        var parameter = DataAccessor.ParameterFactory.FuyaoBuilders.CreateSpecificParameters(
            specificCodeSelectors, new List<SpecificIndexes> { specificIndexes }, null, null);

        var data = await DataAccessor.QueryFuyaoSpecificDataAsync(parameter, null, _sourceIdDic);
        // Any error code other than success leaves the introduction null.
        if (data.Value != null && data.Value.ErrorCode == BussinessResponseCode.Sucess)
        {
            var securityData = data.Value.Data?.Data?.Where(it => String.Equals(SecurityCode, it.Code)).FirstOrDefault();
            if (securityData?.Data != null)
            {
                // Returns during the first iteration, so only the first value of the matching
                // entry is used.
                foreach (var item in securityData.Data)
                {
                    var content = item.Value?.ToString();
                    return !string.IsNullOrEmpty(content) ? content : null;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Safe to call repeatedly, since each step checks for null. It removes the push subscriptions,
    /// the global timer registration and both timer handlers.
    /// </summary>
    public void Stop()
    {
        UnSubscribe();
        Util.PrivotecContextHelper.PrivotecContext?.GetInterface<IGlobalTimer>()?.UnRegistry(this);
        if (_requestLeadStocksTimer != null)
        {
            _requestLeadStocksTimer.Elapsed -= LeadStockRequestCallBack;
        }
        _requestLeadStocksTimer?.Stop();
        _requestLeadStocksTimer = null;
        if (_requestYTDTimer != null)
        {
            _requestYTDTimer.Elapsed -= YTDRequestCallBack;
        }
        _requestYTDTimer?.Stop();
        _requestYTDTimer = null;
    }

    /// <summary>
    /// Stop runs first so the previous block's timers and pushes cannot write into the new block's
    /// state.
    /// </summary>
    public async Task Update()
    {
        Stop();
        // Emptying the list lets the LeadStocks setter below see a change and rebuild the tags
        // whenever the new leaders are non-empty.
        _leadStocks.Clear();
        MultiTagsCollectionViewModel.MultiTagsCollection.Clear();
        if (IsRightSecurity(Security))
        {
            // The name and YTD load before the YTD timer starts, so the first timed refresh comes
            // one interval after the initial load.
            await UpdateBlockNameAndRisePercent();
            InitYTDTimer();
            var leadStockParameter = await UpdateLeadStocks();
            LeadStocks = leadStockParameter.LeadStocks;
            Model.LeadingStockText = leadStockParameter.LeadingStockText;
            // A null result leaves BlockIntroduction null.
            Model.BlockIntroduction = await UpdateBlockIntroduction();
            
            // Registers this instance so the global timer calls TimerElapedCallBack at the
            // configured interval.
            Util.PrivotecContextHelper.PrivotecContext?.GetInterface<IGlobalTimer>()?
                .Registry(this, _blockIntroductionTimerEllapsed);
        }
        else
        {
            Model.LeadingStockText = string.Empty;
            Model.BlockIntroduction = string.Empty;
        }
    }

    private void LeadStockRequestCallBack(object sender, ElapsedEventArgs e)
    {
        // The work runs on a separate task so the timer thread is not held during the requests.
        Task.Run(async () =>
        { 
            // A null result, such as when no market time manager is available, counts as outside
            // trade time.
            if ((await IsInTradeTime()) == true) 
            {
                LeadStocks = (await UpdateLeadStocks()).LeadStocks;
            }
        });
    }

    /// <summary>
    /// Carries the sorted leaders and their heading text from UpdateLeadStocks back to Update.
    /// </summary>
    private class LeadStockParameter
    {
        public List<Security> LeadStocks { get; set; } = new List<Security>();
        public string LeadingStockText = string.Empty;
    }

    /// <summary>
    /// An async void handler, so the try/catch is what keeps exceptions in the request from being
    /// lost; they are logged instead.
    /// </summary>
    private async void YTDRequestCallBack(object sender, ElapsedEventArgs e)
    {
        try
        {
            if ((await IsInTradeTime()) == true)
            {
                List<QuoteField> requestFields = new List<QuoteField>()
                {
                    QuoteFields.NCZJ
                };
                var requestSecurity = Security;
                var request =
                    DataAccessor?.ParameterFactory.Realtime.Create(Security,
                        requestFields);
                var data = await DataAccessor?.RequestRealtimeDataAsync(request);
                // The YTD reply is dropped if the block changed while the request was pending.
                if (requestSecurity.Equals(Security) && data != null && data.Data != null)
                {
                    RefreshBlockYTD(requestSecurity, data);
                }
            }
        }
        catch (Exception ex)
        {
            ToolSet.Current.Logger.Error("YTDRequestCallBack: " + ex.Message + " : " + ex.StackTrace);
        }
    }

    /// <summary>
    /// Checks the server time against RelatedSecurities.ShIndex; returns null when the context or
    /// the manager is missing.
    /// </summary>
    private async Task<bool?> IsInTradeTime()
    {
        return await PrivotecContextHelper.PrivotecContext?.GetInterface<IMarketTimeManager>()
            ?.IsInTradeTime(DataAccessor.ContextProvider.ServerTime,
                RelatedSecurities.ShIndex);
    }

    /// <summary>
    /// Called by the global timer; refreshes only the introduction text, and only for a valid block
    /// during trade time.
    /// </summary>
    public async void TimerElapedCallBack()
    {
        var isInTradeTime = await IsInTradeTime() == true;
        if (IsRightSecurity(Security) && isInTradeTime == true)
        {
            Model.BlockIntroduction = await UpdateBlockIntroduction();
        }
    }

    /// <summary>
    /// MCP组件类型标识
    /// </summary>
    public string ComponentType => "BlockIntroduction";

    /// <summary>
    /// 获取组件支持的MCP Actions列表
    /// </summary>
    public List<string> GetSupportedActions()
    {
        // getComponentData is the only action; ExecuteMcpAction and GetActionSchema recognise the
        // same single name.
        return new List<string>
        {
            "getComponentData"
        };
    }

    /// <summary>
    /// 获取组件的Action Schema列表
    /// </summary>
    public ActionSchema GetActionSchema(string action)
    {
        // The schema declares no parameters and no required ones; any other action name gets null.
        if (action == "getComponentData")
        {
            return new ActionSchema
            {
                Action = "getComponentData",
                Description = "获取板块简介组件的完整数据，包括板块信息和领涨股列表。板块信息包含：板块代码、板块名称、年初至今涨幅、板块简介文本。领涨股列表包含每只股票的：股票代码、股票名称、涨跌幅、是否涨停、涨停状态、涨停类型。",
                Parameters = new Dictionary<string, ParameterSchema>(),
                Required = new List<string>()
            };
        }
        return null;
    }

    /// <summary>
    /// 执行MCP Action
    /// </summary>
    public JObject ExecuteMcpAction(string action, JObject parameters)
    {
        // Unknown actions return a failure object instead of throwing.
        switch (action)
        {
            case "getComponentData":
                return GetComponentData();
            default:
                return new JObject
                {
                    ["success"] = false,
                    ["message"] = $"不支持的操作: {action}"
                };
        }
    }

    /// <summary>
    /// 获取组件完整数据
    /// </summary>
    private JObject GetComponentData()
    {
        // Reads the cached state only and sends no requests, so the values reflect the last load
        // or push.
        try
        {
            var blockInfo = new JObject
            {
                ["symbol"] = Security.IsNullOrBad(_security) ? "" : _security.ToString(),
                ["blockName"] = _blockName,
                ["ytdReturn"] = Model.BlockHighText?.FirstOrDefault() ?? "",
                ["introduction"] = Model.BlockIntroduction ?? ""
            };

            var leadStocksList = new JArray();
            if (_stockTagModels != null)
            {
                foreach (var stockModel in _stockTagModels)
                {
                    var risePercent = stockModel.RisePercentage;
                    var stock = new JObject
                    {
                        ["symbol"] = stockModel.Security?.ToString() ?? "",
                        ["stockCode"] = stockModel.Security?.Code?.ToString() ?? "",
                        ["stockName"] = stockModel.StockName ?? "",
                        ["risePercentage"] = risePercent >= 0 
                            ? $"+{risePercent:F2}%" 
                            : $"{risePercent:F2}%",
                        ["isLimitUp"] = stockModel.IsLimitUp,
                        ["limitUpStatus"] = stockModel.LimitUpStatus ?? "",
                        ["limitUpType"] = stockModel.LimitUpType ?? ""
                    };
                    leadStocksList.Add(stock);
                }
            }

            return new JObject
            {
                ["success"] = true,
                ["block"] = blockInfo,
                ["leadStocks"] = leadStocksList
            };
        }
        catch (Exception ex)
        {
            // Errors are logged and also returned to the caller in the message field.
            PrefabLogger?.Error($"[BlockIntroductionViewModel] GetComponentData 异常: {ex.Message}");
            return new JObject
            {
                ["success"] = false,
                ["message"] = $"获取数据异常: {ex.Message}"
            };
        }
    }
}
