/*
 * Builds and refreshes a three-level market tree map (industry blocks, their sub-industries, and
 * their stocks under one root) and drives its hover tooltips. RequestDataAsync fetches the
 * cloud-map payload, and ParseData either rebuilds the children of one lazily created root node or
 * updates the existing nodes in place, mapping indicator names to quote fields by position.
 * Selection, tooltip, hide and click events arrive through the nested tree-map view model's event
 * aggregator. Tooltips for blocks use values already stored on the node, while deeper nodes fetch
 * live quotes and write them back into the node. Start loads once and starts a 300-second timer
 * that repeats the update, and the chosen colour and area fields are shared with every node
 * through one DataKeyManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using Privotec.Context;
using Privotec.Core;
using Privotec.Core.Interfaces;
using Privotec.Core.Interfaces.Model;
using Privotec.Core.Interfaces.Reponse;
using Privotec.DataModel.Business;
using Privotec.UI;
using static Privotec.UI.Theme;
using Newtonsoft.Json;
using Privotec.Core.Interfaces.DataAccess.Business;
using OxyPlot;
using PrefabComponent.Base;
using PrefabComponent.Business;
using PrefabComponent.Business.MarketCloudMap;
using PrefabComponent.Model;
using PrefabComponent.Prefab.Component;
using PrefabComponent.Util;
using PrefabComponent.Util.Event;
using TextFormattingHelper = PrefabComponent.Util.TextFormattingHelper;
using IEventAggregator = Privotec.EventAggragetor.Abstraction.IEventAggregator;

namespace PrefabComponent.ViewModel
{
    public partial class MarketCloudMapViewModel : BaseViewModel, IDisposable
    {
        #region Property

        /// <summary>
        /// Owns the palette, the tooltip popup, the tree data and the event aggregator that this
        /// view model subscribes to and publishes RefreshEvent on. As a field initializer it exists
        /// before the constructor body runs, so SubscribeEvent can use it there.
        /// </summary>
        [ObservableProperty] private NestedTreeMapViewModel multiLevelTreeMapViewModel = new NestedTreeMapViewModel();

        /// <summary>
        /// The five fields whose values HandleDisplayValue copies from a live quote into the
        /// tooltip rows and the node. Each one must also be a key of _tipsItems, which
        /// InitTipsItems fills with the same five.
        /// </summary>
        private readonly List<QuoteField> _requestFields;
        /// <summary>
        /// Field that drives tile size. It starts as market capitalization and changes only through
        /// SetAreaSelectId. Tooltip code indexes _tipsItems with it, so it has to be one of the
        /// five tooltip fields.
        /// </summary>
        private QuoteField _areaField;
        /// <summary>
        /// Field that drives tile colour. It starts as rise percentage and changes only through
        /// SetColorSelectId; the same rule applies as for the area field.
        /// </summary>
        private QuoteField _colorField;
        private readonly QuoteField _nameField;
        /// <summary>
        /// One instance is passed to every IconNodeModel built here, root and children alike, so
        /// the DisplayKey and WeightKey set by the Set...SelectId methods live on a single shared
        /// object.
        /// </summary>
        private readonly DataKeyManager _dataKeyManager = new DataKeyManager();

        /// <summary>
        /// One reusable tooltip row per field. The tips handlers mutate rows in place, and
        /// InitTipsItems replaces them with new objects, so a list handed to SetPopItem earlier
        /// still points at the old rows after a reset.
        /// </summary>
        private readonly Dictionary<QuoteField, KeyValueItem> _tipsItems = new Dictionary<QuoteField, KeyValueItem>();

        /// <summary>
        /// Last live-quote values per security, written by RequestTipsDataAsync. HandleDisplayValue
        /// reads the entry for its security and expects it to exist already.
        /// </summary>
        private readonly Dictionary<Security, Dictionary<QuoteField, Object>> _tipsData =
            new Dictionary<Security, Dictionary<QuoteField, Object>>();

        /// <summary>
        /// Created in the constructor with a 300-second interval, started by Start and stopped by
        /// Stop. Each tick reruns RequestDataAsync in update mode.
        /// </summary>
        private readonly DispatcherTimer _requestTimer;
        private readonly DispatcherTimer _refreshTimer;
        private bool _isShowAppIcon;


        /// <summary>
        /// Created once by GetRootNode and then reused, so later requests update or replace its
        /// children instead of building a new tree.
        /// </summary>
        private TreeNode<IconNodeViewModel> _rootNode { get; set; }

        #endregion

        #region Event

        /// <summary>
        /// Raised only when a combo selection actually changes the current colour or area field.
        /// </summary>
        public event EventHandler<SelectedEvent> SelectedEventHandler;
        /// <summary>
        /// This event and the click event below are forwarded unchanged from the aggregator to
        /// outside listeners, with this view model as the sender.
        /// </summary>
        public event EventHandler<DoubleClickEvent> DoubleClickEventHandler;
        public event EventHandler<ClickEvent> ClickEventHandler;

        #endregion

        #region SubscribeEvent

        private IEventAggregator GetEventAggregator()
        {
            return MultiLevelTreeMapViewModel.EventAggregator;
        }

        /// <summary>
        /// Subscribes one handler per event type on the nested view model's aggregator.
        /// UnSubscribeEvent removes the same five, so the two lists must change together.
        /// </summary>
        private void SubscribeEvent()
        {
            var eventAggregator = GetEventAggregator();
            eventAggregator.Subscribe<SelectedEvent>(HandlerSelectEvent);
            eventAggregator.Subscribe<RequestTipsDataEvent>(HandlerRequestTipsEvent);
            eventAggregator.Subscribe<HideTipsEvent>(HandlerHideTipsEvent);
            eventAggregator.Subscribe<DoubleClickEvent>(HandlerDoubleClickEvent);
            eventAggregator.Subscribe<ClickEvent>(HandlerClickEvent);
        }

        public void UnSubscribeEvent()
        {
            var eventAggregator = GetEventAggregator();
            eventAggregator.Unsubscribe<SelectedEvent>(HandlerSelectEvent);
            eventAggregator.Unsubscribe<RequestTipsDataEvent>(HandlerRequestTipsEvent);
            eventAggregator.Unsubscribe<HideTipsEvent>(HandlerHideTipsEvent);
            eventAggregator.Unsubscribe<DoubleClickEvent>(HandlerDoubleClickEvent);
            eventAggregator.Unsubscribe<ClickEvent>(HandlerClickEvent);
        }

        #endregion

        /// <summary>
        /// Colour starts as rise percentage and area as market capitalization. Subscribing here
        /// makes the handlers live from construction, before Start is ever called.
        /// </summary>
        public MarketCloudMapViewModel()
        {
            _colorField = QuoteFields.rise_percentage;
            _areaField = QuoteFields.market_capitalization;
            _nameField = QuoteFields.security_name;

            // 订阅事件
            SubscribeEvent();
            _requestFields = new List<QuoteField>()
            {
                QuoteFields.security_name,
                QuoteFields.rise_percentage,
                QuoteFields.market_capitalization,
                QuoteFields.transaction_amount,
                QuoteFields.DDE_MONEY,
            };

            // Must come after the field assignments above, because it indexes _tipsItems with
            // _colorField and _areaField.
            InitTipsItems();
            // 300 seconds is the same span as the five-minute window that ParseData uses to skip
            // recently updated stocks.
            _requestTimer = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(300) };
            _requestTimer.Tick += RequestTimerOnTick;
        }

        private void RequestTimerOnTick(object sender, EventArgs e)
        {
            // The request is queued on the dispatcher so the tick returns at once and the tree is
            // updated on the UI thread.
            Application.Current.Dispatcher.InvokeAsync(async () => { await RequestDataAsync(true); });
        }

        /// <summary>
        /// Resets every tooltip row to its placeholder rather than only hiding the popup, so values
        /// and sign colours from the last hover are dropped.
        /// </summary>
        private void HandlerHideTipsEvent(HideTipsEvent @event)
        {
            // 清空提示框
            InitTipsItems();
        }

        private void HandlerDoubleClickEvent(DoubleClickEvent objClickEvent)
        {
            DoubleClickEventHandler?.Invoke(this, objClickEvent);
        }

        private void HandlerClickEvent(ClickEvent objClickEvent)
        {
            ClickEventHandler?.Invoke(this, objClickEvent);
        }

        /// <summary>
        /// Rebuilds all five rows with "-" values and neutral brushes, then shows the name,
        /// colour-field and area-field rows. It is called at construction and whenever tips are
        /// hidden.
        /// </summary>
        public void InitTipsItems()
        {
            // 重置状态
            _tipsItems.Clear();
            // The Clear above is required, because Dictionary.Add throws when the key is already
            // present.
            _tipsItems.Add(QuoteFields.security_name,
                new KeyValueItem()
                {
                    IsUnerline = false,
                    ItemKey = "名称",
                    ItemValue = "-",
                    KeyBrushKey = BrushKeys.C2,
                    ValueBrushKey = BrushKeys.SecurityName
                });
            _tipsItems.Add(QuoteFields.rise_percentage,
                new KeyValueItem()
                {
                    IsUnerline = false,
                    ItemKey = "涨跌幅",
                    ItemValue = "-",
                    KeyBrushKey = BrushKeys.C2,
                    ValueBrushKey = BrushKeys.DataUnchanged
                });
            _tipsItems.Add(QuoteFields.market_capitalization,
                new KeyValueItem()
                {
                    IsUnerline = false,
                    ItemKey = "总市值",
                    ItemValue = "-",
                    KeyBrushKey = BrushKeys.C2,
                    ValueBrushKey = BrushKeys.Cyan6
                });
            _tipsItems.Add(QuoteFields.transaction_amount,
                new KeyValueItem()
                {
                    IsUnerline = false,
                    ItemKey = "成交额",
                    ItemValue = "-",
                    KeyBrushKey = BrushKeys.C2,
                    ValueBrushKey = BrushKeys.Cyan6
                });
            _tipsItems.Add(QuoteFields.DDE_MONEY,
                new KeyValueItem()
                {
                    IsUnerline = false,
                    ItemKey = "主力净额",
                    ItemValue = "-",
                    KeyBrushKey = BrushKeys.C2,
                    ValueBrushKey = BrushKeys.DataUnchanged
                });

            //空提示框
            var tipsList = new List<KeyValueItem>
            {
                _tipsItems[QuoteFields.security_name],
                _tipsItems[this._colorField],
                _tipsItems[this._areaField],
            };
            MultiLevelTreeMapViewModel.SetPopItem(tipsList);
        }

        /// <summary>
        /// Shows the placeholder popup with the node's name filled in, while the colour and area
        /// rows keep whatever values they last held. The name row is changed in place, so that name
        /// stays until the next reset.
        /// </summary>
        public void EmptyTips(TreeNode<IconNodeViewModel> node = null)
        {
            var name = _tipsItems[QuoteFields.security_name];
            if (node != null)
            {
                name.ItemValue = node.Value.NodeModel.NodeName;
            }

            //空提示框
            var tipsList = new List<KeyValueItem>
            {
                name,
                _tipsItems[this._colorField],
                _tipsItems[this._areaField],
            };
            MultiLevelTreeMapViewModel.SetPopItem(tipsList);
        }

        #region Tips Request

        /// <summary>
        /// A null node is ignored. Blocks directly under the root are answered at once from the
        /// node's stored values. Sub-industries and stocks go to RequestTipsDataAsync on the
        /// dispatcher.
        /// </summary>
        private void HandlerRequestTipsEvent(RequestTipsDataEvent obj)
        {
            var selectNode = obj.NodeData;
            if (selectNode != null)
            {
                // A node whose parent is the root is a block. Its values come from the batch
                // payload already stored on the node, so no request is made.
                if (selectNode.ParentIsRoot())
                {
                    var dataList = new List<QuoteField>
                    {
                        QuoteFields.security_name,
                        _colorField,
                        _areaField
                    };
                    var model = selectNode.Value.NodeModel;
                    _tipsItems[_nameField].ItemValue = model.NodeName;
                    // The colour row takes the node's DisplayValue. The area row is overwritten
                    // only when an area entry exists; a non-string entry becomes an empty string,
                    // and a missing entry leaves the value from an earlier hover.
                    _tipsItems[_colorField].ItemValue = model.DisplayValue;
                    if (model.DisplayDataDirectory.TryGetValue(_areaField, out var _tipValue))
                    {
                        _tipsItems[_areaField].ItemValue = _tipValue as string ?? string.Empty;
                    }

                    // Popup rows follow dataList order: name, colour, area.
                    var tipsList = dataList
                        .Select(quote => _tipsItems[quote])
                        .ToList();
                    MultiLevelTreeMapViewModel.SetPopItem(tipsList);
                    return;
                }

                // Stock and sub-industry tooltips fetch live quotes asynchronously on the
                // dispatcher, then stamp UpdateTime and lay out the colour value text.
                Application.Current.Dispatcher.InvokeAsync(async () =>
                {
                    await RequestTipsDataAsync(selectNode);
                    // 数据更新异步执行
                    await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // For a stock node, stamping UpdateTime here makes ParseData skip its
                        // batch values for five minutes, so the live quote just written stays
                        // visible. The stamp is set even when the request returned early.
                        var model = selectNode.Value.NodeModel;
                        TextFormattingHelper formatHelper = model.IconNodeInfo.FormattedValueText;
                        model.UpdateTime = DateTime.Now;
                        // Re-measures the current colour row text within the formatter's maximum
                        // width and height.
                        formatHelper.GetFormattedText(_tipsItems[_colorField].ItemValue, formatHelper.MaxTextWidth,
                            formatHelper.MaxTextHeight, true);
                    }));
                });
            }
        }

        #endregion

        #region FieldSelected

        /// <summary>
        /// Maps the field to a palette scale. DDE_MONEY uses Million; rise percentage and any other
        /// field use Percentage. The palette is reset and a RefreshEvent is published even when the
        /// field is unchanged.
        /// </summary>
        public void SetColorSelectId(QuoteField dataId)
        {
            var gradientColorType = GradientColorType.Percentage;
            if (dataId == QuoteFields.rise_percentage)
            {
                gradientColorType = GradientColorType.Percentage;
            }
            else if (dataId == QuoteFields.DDE_MONEY)
            {
                gradientColorType = GradientColorType.Million;
            }

            // Only a real change is written to the field and the shared key manager.
            if (_colorField != dataId)
            {
                _colorField = dataId;
                _dataKeyManager.DisplayKey = _colorField;
            }

            MultiLevelTreeMapViewModel.ColorPaletteViewModel.SetGradientColorType(gradientColorType);
            MultiLevelTreeMapViewModel.ColorPaletteViewModel.SetColorPalette();
            GetEventAggregator().Publisher(new RefreshEvent());
        }

        /// <summary>
        /// Follows the same pattern as SetColorSelectId, without a palette change. A refresh is
        /// published on every call.
        /// </summary>
        public void SetAreaSelectId(QuoteField dataId)
        {
            if (_areaField != dataId)
            {
                _areaField = dataId;
                _dataKeyManager.WeightKey = _areaField;
            }

            GetEventAggregator().Publisher(new RefreshEvent());
        }


        /// <summary>
        /// Selections with no field are ignored, as are types other than Color and Area.
        /// SelectedEventHandler fires before the Set call, while _colorField or _areaField still
        /// holds the old value. The Set method runs every time, so repeating a pick still
        /// refreshes.
        /// </summary>
        private void HandlerSelectEvent(SelectedEvent obj)
        {
            if (obj.DataId == null)
                return;
            switch (obj.Type)
            {
                case ComboxType.Color:
                    if (_colorField != obj.DataId)
                    {
                        SelectedEventHandler?.Invoke(this, obj);
                    }

                    SetColorSelectId(obj.DataId);
                    break;
                case ComboxType.Area:
                    if (_areaField != obj.DataId)
                    {
                        SelectedEventHandler?.Invoke(this, obj);
                    }

                    SetAreaSelectId(obj.DataId);
                    break;
            }
        }

        #endregion


        #region Data

        /// <summary>
        /// Lazily builds the single root with the current field keys and a localized title. Later
        /// calls return the same node even if the fields have changed since it was built.
        /// </summary>
        private TreeNode<IconNodeViewModel> GetRootNode()
        {
            if (_rootNode != null)
                return _rootNode;
            var rootModel = new IconNodeViewModel
            {
                NodeModel = new IconNodeModel(_dataKeyManager)
                {
                    NameKey = _nameField,
                    DisplayKey = _colorField,
                    WeightKey = _areaField,
                }
            };
            rootModel.NodeModel.NodeDataDirectory
                [_nameField] = Languages.GetCurrentLanguageText("A股全图");
            _rootNode = new TreeNode<IconNodeViewModel>(rootModel);
            _rootNode.SetRoot(true);

            return _rootNode;
        }

        /// <summary>
        /// Requests name, colour and area for the node's security. It caches the reply's values for
        /// that security in _tipsData, filtered to the five tooltip fields, then hands them to
        /// HandleDisplayValue. It returns silently when there is no data accessor or when the
        /// security is null or bad, as it is for block nodes.
        /// </summary>
        public async Task RequestTipsDataAsync(TreeNode<IconNodeViewModel> nodeNode)
        {
            if (DataAccessor == null)
            {
                return;
            }


            var security = nodeNode.Value.NodeModel.NodeSecurity;
            if (Security.IsNullOrBad(security))
                return;
            List<QuoteField> requestList = new List<QuoteField>()
            {
                QuoteFields.security_name,
                _colorField,
                _areaField
            };
            IRealtimeQuoteParameters parameters =
                DataAccessor.ParameterFactory.Realtime.Create(
                    security, requestList);
            IRealtimeReplyData reply = await DataAccessor.RequestRealtimeDataAsync(parameters);
            if (reply.Data == null)
            {
                // The node's name is filled in, but the colour and area rows keep their earlier
                // values and _tipsData is not updated.
                EmptyTips(nodeNode);
                return;
            }

            Dictionary<QuoteField, object> dicData = new Dictionary<QuoteField, object>();
            // The loop runs over the tooltip keys rather than the requested list, so any of the
            // five fields the reply carries is kept. If the reply has no entry for this security,
            // the cache entry becomes an empty dictionary.
            foreach (var item in _tipsItems)
            {
                if (reply.Data.TryGetValue(security, out var dic))
                {
                    if (dic.TryGetValue(item.Key, out var value))
                    {
                        dicData[item.Key] = value;
                    }
                }
            }

            _tipsData[security] = dicData;
            HandleDisplayValue(security, nodeNode, requestList);
        }


        /// <summary>
        /// Walks all five request fields, not just quoteFields. Strings go straight into the
        /// tooltip row and are not stored on the node. Doubles are formatted, coloured by sign for
        /// rise percentage and DDE_MONEY, and written to the node's display and raw dictionaries.
        /// Other value types are skipped.
        /// </summary>
        public void HandleDisplayValue(Security security,
            TreeNode<IconNodeViewModel> nodeNode, List<QuoteField> quoteFields)
        {
            IconNodeModel model = nodeNode.Value.NodeModel;
            foreach (var quote in _requestFields)
            {
                // Fields absent from the cached reply leave their rows unchanged.
                if (!_tipsData[security].TryGetValue(quote, out object obj)) continue;

                double value;
                switch (obj)
                {
                    case string strData:
                        _tipsItems[quote].ItemValue = strData;
                        continue;
                    case double doubleData:
                        value = doubleData;
                        break;
                    default:
                        continue;
                }

                var displayValue = FormatDisplayValue(quote, value);
                _tipsItems[quote].ItemValue = displayValue;

                if (quote == QuoteFields.rise_percentage ||
                    quote == QuoteFields.DDE_MONEY)
                {
                    // For example, a rise of -1.5 formats as "-1.50%" and takes DataFall, while
                    // exactly 0 keeps DataUnchanged.
                    _tipsItems[quote].ValueBrushKey = value switch
                    {
                        > 0 => BrushKeys.DataRise,
                        < 0 => BrushKeys.DataFall,
                        _ => BrushKeys.DataUnchanged
                    };
                }

                // The node keeps both the formatted text and the raw number. A later batch update
                // in ParseData can overwrite these live values once the node's UpdateTime falls
                // outside the five-minute window.
                model.DisplayDataDirectory[quote] = _tipsItems[quote].ItemValue;
                model.NodeDataDirectory[quote] = value;
            }

            // Rows come from the caller's list, so only name, colour and area appear, even though
            // up to five rows were updated.
            List<KeyValueItem> tipsList = quoteFields
                .Select(field => _tipsItems[field])
                .ToList();

            MultiLevelTreeMapViewModel.SetPopItem(tipsList);
        }

        /// <summary>
        /// Creates a child under the given parent using the shared key manager. Tag defaults to the
        /// security's text; for block nodes, CreateNewNode overwrites it with the block id, which
        /// the update path matches on.
        /// </summary>
        public TreeNode<IconNodeViewModel> AddChildNode(TreeNode<IconNodeViewModel> rootNode,
            object nameKey, object valueKey, object weightKey, Security security, bool showBackGround = true)
        {
            var model = new TreeNode<IconNodeViewModel>(new IconNodeViewModel
            {
                NodeModel = new IconNodeModel(_dataKeyManager)
                {
                    NameKey = nameKey,
                    DisplayKey = valueKey,
                    WeightKey = weightKey,
                    IsShowNode = showBackGround,
                    NodeSecurity = security,
                    Tag = security != null ? security.ToString() : null
                }
            });

            rootNode.AddChild(model);
            return model;
        }

        #endregion

        /// <summary>
        /// Removes the five aggregator subscriptions so that tree-map events no longer reach this
        /// view model.
        /// </summary>
        public void Dispose()
        {
            UnSubscribeEvent();
        }

        #region Implement IViewModel

        /// <summary>
        /// The first load passes true. Against an empty root, the child-count check in ParseData
        /// fails for any non-empty payload, so the tree is built through the rebuild branch, which
        /// also logs the count mismatch.
        /// </summary>
        public override void Start()
        {
            // 请求数据
            Application.Current.Dispatcher.InvokeAsync(async () => { await RequestDataAsync(true); });
            // 启动定时器
            _requestTimer.Start();
        }

        /// <summary>
        /// Only stops the periodic refresh; the subscriptions stay until Dispose.
        /// </summary>
        public override void Stop()
        {
            _requestTimer.Stop();
        }

        #endregion

        #region Request

        /// <summary>
        /// Any failure is logged and swallowed, and RefreshEvent is published in every case, so the
        /// map redraws with whatever tree it already has. TreeData is reassigned only after a
        /// successful response with data.
        /// </summary>
        public async Task RequestDataAsync(bool updateData = false)
        {
            var param = new QueryCloudMapParam() { AppVersion = PrivotecContext.AppInfo.Version };
            var rootNode = GetRootNode();
            try
            {
                var res = await DataAccessor.QueryCloudMapInfoAsync(param);
                // All three checks must pass: transport success, business success and a non-null
                // payload. Otherwise the existing tree is left untouched.
                if (res.InvokeCode == ResultCode.Success &&
                    res.Value.ErrorCode == BussinessResponseCode.Succeed &&
                    res.Value.Data != null)
                {
                    // Data is parsed into the same root, so in update mode the existing nodes keep
                    // their identity.
                    ParseData(rootNode, res.Value.Data, updateData);
                    MultiLevelTreeMapViewModel.DataModel.TreeData = rootNode;
                }
            }
            catch (JsonException jsonEx)
            {
                PrefabLogger?.Error("JSON 反序列化失败：");
                PrefabLogger?.Error(jsonEx.Message);
            }
            catch (Exception ex)
            {
                PrefabLogger?.Error("发生未知错误：");
                PrefabLogger?.Error(ex.Message);
            }

            GetEventAggregator().Publisher(new RefreshEvent());
        }

        /// <summary>
        /// Works in two modes. When updateData is false, or when the block count differs from the
        /// root's child count, the whole tree is rebuilt. Otherwise matching nodes get new values;
        /// payload entries with no matching node are skipped rather than added, and nodes missing
        /// from the payload keep their old values.
        /// </summary>
        public void ParseData(TreeNode<IconNodeViewModel> rootNode, IndustryData industryData, bool updateData = false)
        {
            var quoteFields = new List<QuoteField>();
            // The order of Indicators sets the meaning of every value list below; unknown
            // indicator names keep their position as an empty slot, and their values are skipped.
            foreach (var indicator in industryData.Indicators)
            {
                // For example, Indicators ["turnover", "x", "price_change_ratio_pct"] give
                // [transaction_amount, null, rise_percentage]. A value list [2.0e9, 7, 1.25] then
                // stores a turnover of 2.0e9, drops the 7 and shows the rise as "+1.25%".
                switch (indicator)
                {
                    case "turnover":
                        quoteFields.Add(QuoteFields.transaction_amount);
                        break;
                    case "total_market_value":
                        quoteFields.Add(QuoteFields.market_capitalization);
                        break;
                    case "main_net_inflow":
                        quoteFields.Add(QuoteFields.DDE_MONEY);
                        break;
                    case "price_change_ratio_pct":
                        quoteFields.Add(QuoteFields.rise_percentage);
                        break;
                    default:
                        quoteFields.Add(null);
                        break;
                }
            }

            if (updateData)
            {
                // A count mismatch, including the first load against an empty root, falls back to
                // a full rebuild and returns.
                if (industryData.Data.Count != rootNode.Children.Count)
                {
                    rootNode.Children.Clear();
                    foreach (var blockData in industryData.Data)
                    {
                        CreateNewNode(quoteFields, rootNode, blockData);
                    }

                    PrefabLogger?.Error("数量不一致");
                    return;
                }

                foreach (var blockData in industryData.Data)
                {
                    // Block nodes are found through their Tag, which CreateNewNode set to the
                    // BlockId.
                    var node = rootNode.Children.FirstOrDefault(n => n.Value.NodeModel.Tag.ToString() == blockData.BlockId);
                    if (node == null) continue;
                    ParseNodeData(node.Value.NodeModel, quoteFields, blockData.Value);

                    // Update SubIndustry
                    foreach (var subIndustry in blockData.SubIndustry.Where(industry => industry.Code != null))
                    {
                        Security security = ParseSecurity(subIndustry.Code);
                        // Sub-industries and stocks are matched against existing children by
                        // parsed security. An unparseable code yields BadSecurity.
                        var childNode = node.Children.FirstOrDefault(n => n.Value.NodeModel.NodeSecurity == security);
                        if (childNode == null) continue;

                        IconNodeModel model = childNode.Value.NodeModel;
                        ParseNodeData(model, quoteFields, subIndustry.Value);
                        // Update SubStock

                        foreach (var subStock in subIndustry.SubStock.Where(stock => stock.Code != null))
                        {
                            security = ParseSecurity(subStock.Code);
                            var stockNode =
                                childNode.Children.FirstOrDefault(n => n.Value.NodeModel.NodeSecurity == security);
                            if (stockNode == null) continue;
                            model = stockNode.Value.NodeModel;
                            //5分钟内不刷新
                            if (model.UpdateTime < DateTime.Now.AddMinutes(-5))
                            {
                                model.UpdateTime = DateTime.Now;
                                ParseNodeData(model, quoteFields, subStock.Value);
                            }
                        }
                    }
                }
            }
            else
            {
                // Full rebuild: the old children are dropped and the tree is recreated in payload
                // order.
                rootNode.Children.Clear();
                foreach (var blockData in industryData.Data)
                {
                    CreateNewNode(quoteFields, rootNode, blockData);
                }
            }
        }

        /// <summary>
        /// Builds one block with its sub-industries and their stocks, skipping entries whose Code
        /// is null. That filter also keeps null codes out of ParseSecurity. The block's Tag is
        /// replaced with BlockId for later matching.
        /// </summary>
        private void CreateNewNode(List<QuoteField> quoteFields, TreeNode<IconNodeViewModel> rootNode,
            IndustryBlock blockData)
        {
            var node = AddNode(rootNode, blockData.Name, blockData.Value, quoteFields, null);
            node.Value.NodeModel.Tag = blockData.BlockId;
            foreach (var subIndustry in blockData.SubIndustry.Where(industry => industry.Code != null))
            {
                Security security = ParseSecurity(subIndustry.Code);
                var childNode = AddNode(node, subIndustry.Name, subIndustry.Value, quoteFields, security);
                // Update SubStock
                foreach (var subStock in subIndustry.SubStock.Where(stock => stock.Code != null))
                {
                    security = ParseSecurity(subStock.Code);
                    AddNode(childNode, subStock.Name, subStock.Value, quoteFields, security);
                }
            }
        }

        /// <summary>
        /// Splits on ":" and accepts only exactly two parts, passing the first and the second to
        /// the Security constructor. For example, "AB:123" gives new Security("AB", "123"), while
        /// "123" or "A:B:C" gives BadSecurity.
        /// </summary>
        private static Security ParseSecurity(string code)
        {
            Security security = Security.BadSecurity;
            var newCode = Regex.Split(code, ":");
            if (newCode.Length == 2)
            {
                security = new Security(newCode.First(), newCode.Last());
            }

            return security;
        }


        /// <summary>
        /// Creates a child keyed by the current name, colour and area fields. It is named from the
        /// payload, or from the security's code when the name is null. It then stamps UpdateTime
        /// and fills its values.
        /// </summary>
        private TreeNode<IconNodeViewModel> AddNode(TreeNode<IconNodeViewModel> node,
            string name, List<double?> dataList, List<QuoteField> quoteFields, Security security)
        {
            var childNode = AddChildNode(node, _nameField, _colorField, _areaField, security);
            var model = childNode.Value.NodeModel;
            model.NodeDataDirectory[_nameField] = name ?? security.Code.ToString();
            model.UpdateTime = DateTime.Now;
            ParseNodeData(childNode.Value.NodeModel, quoteFields, dataList);

            return childNode;
        }

        /// <summary>
        /// Pairs each value with the field at the same index of quoteFields, so quoteFields must
        /// have at least as many entries as dataList. Null slots from unknown indicators are
        /// skipped but still advance the index. Raw values, including null, go to
        /// NodeDataDirectory, and formatted text goes to DisplayDataDirectory.
        /// </summary>
        private static void ParseNodeData(IconNodeModel model,
            List<QuoteField> quoteFields,
            List<double?> dataList)
        {
            int count = 0;
            foreach (double? value in dataList)
            {
                QuoteField field = quoteFields[count];
                count++;
                if (field == null) continue;
                var displayValue = FormatDisplayValue(field, value);
                model.DisplayDataDirectory[field] = displayValue;
                model.NodeDataDirectory[field] = value;
            }
        }


        /// <summary>
        /// Missing and NaN values show "-". Rise percentage gets two decimals, a percent sign, and
        /// a "+" only when positive: 1.234 gives "+1.23%", -0.5 gives "-0.50%" and 0 gives "0.00%".
        /// Every other field goes through the FormatOutput extension, which returns the scaled
        /// number plus the format string and suffix to append.
        /// </summary>
        private static string FormatDisplayValue(QuoteField quote, double? value)
        {
            if (value == null)
                return "-";

            if (double.IsNaN(value.GetValueOrDefault()))
            {
                return "-";
            }

            string suffix = string.Empty;

            if (quote == QuoteFields.rise_percentage)
            {
                return value > 0
                    ? $"+{value.Value:F2}%"
                    : $"{value.Value:F2}%";
            }

            double formattedValue = value.Value.FormatOutput(out var format, out suffix, 4);

            return formattedValue.ToString(format) + suffix;
        }

        #endregion

        #region IconImage

        /// <summary>
        /// The setter calls ShowIcon on every assignment, even when the value is unchanged, so each
        /// set publishes a refresh.
        /// </summary>
        public bool IsShowAppIcon
        {
            get => _isShowAppIcon;
            set
            {
                SetProperty(ref _isShowAppIcon, value);
                ShowIcon(_isShowAppIcon);
            }
        }

        /// <summary>
        /// Writes the flag into the tree map's style model first. The refresh is published only
        /// when an aggregator exists.
        /// </summary>
        public void ShowIcon(bool isShowIcon)
        {
            MultiLevelTreeMapViewModel.StyleModel.IsShowIcon = isShowIcon;

            var eventAggregator = GetEventAggregator();
            if (eventAggregator == null)
                return;
            eventAggregator.Publisher(new RefreshEvent());
        }

        #endregion


        /// <summary>
        /// Fills the shared root with a fixed sample tree: two top nodes "A" and "B", ten children
        /// under "B" and five under each of those. All nodes use BadSecurity and showBackGround
        /// false. The sample is then assigned as TreeData and a refresh is published; these nodes
        /// go into the same root that live data uses.
        /// </summary>
        public void Test()
        {
            TreeNode<IconNodeViewModel> rootModel = GetRootNode();
            var model1 = AddChildNode(rootModel, _nameField, _colorField, _areaField, Security.BadSecurity, false);
            IconNodeModel a1 = model1.Value.NodeModel;
            a1.NodeDataDirectory[_nameField] = "A";
            a1.NodeDataDirectory[QuoteFields.rise_percentage] = 0.5d;
            a1.NodeDataDirectory[QuoteFields.market_capitalization] = 100;
            a1.DisplayDataDirectory[_colorField] = "0.5";

            var model2 = AddChildNode(rootModel, _nameField, _colorField, _areaField, Security.BadSecurity, false);
            IconNodeModel b1 = model2.Value.NodeModel;
            b1.NodeDataDirectory[_nameField] = "B";
            b1.NodeDataDirectory[QuoteFields.rise_percentage] = 0.3d;
            b1.NodeDataDirectory[QuoteFields.market_capitalization] = 100d;
            b1.DisplayDataDirectory[_colorField] = "0.3"; 
            
            for (int count = 0; count < 10; count++)
            {
                var modelA1 = AddChildNode(model2, _nameField, _colorField, _areaField, Security.BadSecurity,false);
                IconNodeModel model3 = modelA1.Value.NodeModel;
                model3.NodeDataDirectory[_nameField] = $"A_{count}";
                model3.NodeDataDirectory[QuoteFields.rise_percentage] = 0.3d;
                model3.NodeDataDirectory[QuoteFields.market_capitalization] = 100d;
                model3.DisplayDataDirectory[_colorField] = $"{count}";
                for (int childCount = 0; childCount < 5; childCount++)
                {
                    //定义drawNode
                    IconNodeModel childNode = AddChildNode(modelA1, _nameField, _colorField, _areaField, Security.BadSecurity,false).Value.NodeModel;
                    childNode.NodeDataDirectory[_nameField] = $"A_{childCount}";
                    childNode.NodeDataDirectory[QuoteFields.rise_percentage] = 0.3d;
                    childNode.NodeDataDirectory[QuoteFields.market_capitalization] = 100d;
                    childNode.DisplayDataDirectory[_colorField] = $"{childCount}";
                }
            }
            MultiLevelTreeMapViewModel.DataModel.TreeData = rootModel;
            GetEventAggregator().Publisher(new RefreshEvent());
        }
    }
}
