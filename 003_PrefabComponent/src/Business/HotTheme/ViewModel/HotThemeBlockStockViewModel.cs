/*
 * Runs a hot-theme panel made of two linked tables: a main table that lists either the theme's
 * blocks or its stocks, chosen by a toggle tab in the title bar, and a second table of stocks that
 * belong to one block. A theme key comes in through OnThemeChanged, called directly or from a
 * theme message in the plugin group. It is passed to both data sources and the summary, and a map
 * from stock key to block-type info is rebuilt by fetching each block's stock list. In all-block
 * mode, selecting a block points the second table at it and looks up the block's related ETF; that
 * ETF's rise percentage is fetched once and then kept current by a push subscription, and a
 * request counter drops stale replies. Selections raise StockDetailChanged and
 * TableSelectionChanged, double-clicks raise OnSecurityClick or OnBlockClick, and Start and Stop
 * drive the data feeds.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Privotec.Context;
using Privotec.Core;
using Privotec.Core.Interfaces.Interface;
using Privotec.Core.Interfaces.Interface.Models;
using Privotec.Core.Interfaces.Model;
using Privotec.DataModel.Business;
using Privotec.Table.Core.Events;
using Privotec.UI;
using Privotec.UI.Controls;
using PrefabComponent.Base;
using PrefabComponent.Business.HotTheme.Model;
using PrefabComponent.Business.HotTheme.Service;
using PrefabComponent.Business.ThemeEventList.ViewModel;
using PrefabComponent.ComplexPrefab.FlexiTable;
using PrefabComponent.Plugin.Interface;
using PrefabComponent.UI;
using PrefabComponent.Util;
using PrefabComponent.ViewModel;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static PrefabComponent.Util.PrivotecContextHelper;

namespace PrefabComponent.Business.HotTheme.ViewModel
{
    public partial class HotThemeBlockStockViewModel : BaseViewModel
    {
        /// <summary>
        /// Feeds TableViewModel. Its HotThemeType decides whether the main table shows block rows
        /// or stock rows.
        /// </summary>
        private HotThemeDataSource _dataSource;
        /// <summary>
        /// Feeds BlockStockViewModel with the stocks of the block whose code is set in
        /// OnSelectionChanged.
        /// </summary>
        private HotThemeStockDataSource _blockStockDataSource;

        // 标题栏相关
        public FlexibleTitleBarViewModel TitleBarViewModel { get; } = new FlexibleTitleBarViewModel();
        public ThemeSummaryViewModel ThemeSummaryViewModel { get; } = new ThemeSummaryViewModel();
        /// <summary>
        /// Main table. In all-block mode its selection decides which block the second table shows.
        /// </summary>
        public FlexiTableViewModel TableViewModel { get; } = new FlexiTableViewModel()
        {
            ShowContextMenu = true,
            ShowAddRemoveFavouriateMenu = true,
            ShowAddToBlockMenu = true,
            AutoSelectFirstRow = true,
        };

        public FlexiTableViewModel BlockStockViewModel { get; } = new FlexiTableViewModel()
        {
            ShowContextMenu = true,
            ShowAddRemoveFavouriateMenu = true,
            ShowAddToBlockMenu = true,
            AutoSelectFirstRow = true,
        };

        /// <summary>
        /// The ObservableProperty generator turns each of these fields into a public property with
        /// change notification, such as EtfName. "--" is the placeholder shown while no ETF is
        /// resolved.
        /// </summary>
        [ObservableProperty]
        private string etfName = "--";

        [ObservableProperty]
        private string etfRisePercent = "--";
        [ObservableProperty]
        private string percentageColor = BrushKeys.DataUnchanged;
        /// <summary>
        /// A theme name or key is appended straight after the trailing "theme=" to build the page
        /// address, both on click and on theme change.
        /// </summary>
        private readonly string _topicSketchUrl = "http://topics.example/platform/topicbrieffront/dist/index.html?theme=";

        /// <summary>
        /// True while the main table lists blocks. It gates the ETF lookup and the push
        /// subscription.
        /// </summary>
        [ObservableProperty]
        private bool isAllBlock = true;

        [ObservableProperty]
        private bool isRelatedETF = false;

        private string? _jumpUrl;
        private Security? _etfSecurity;
        /// <summary>
        /// Bumped at the start of every ETF lookup, and each await compares it with the captured
        /// value. Example: block A is selected (id 1), then block B (id 2) before A's reply
        /// arrives; A's continuation sees 1 != 2 and returns without touching the ETF fields.
        /// </summary>
        private int _relatedStockRequestId;
        /// <summary>
        /// Subscription for the current ETF's rise percentage. It is closed and replaced on every
        /// new lookup.
        /// </summary>
        private IPushWrapper<IRealtimeSubScribeData>? _pushWrapper;
        /// <summary>
        /// The only field that is requested and subscribed for the ETF.
        /// </summary>
        private readonly List<QuoteField> _fields = new () { QuoteFields.rise_percentage };

        // 添加股票板块类型映射
        private readonly ConcurrentDictionary<string, StockBlockTypeInfo> _stockBlockTypeMap = new();

        /// <summary>
        /// Both tables and the title bar are built before the group subscription, so _dataSource
        /// and _blockStockDataSource already exist when the first theme message arrives. With a
        /// null message center, no theme messages are received and StockDetailChanged has no group
        /// forwarder.
        /// </summary>
        public HotThemeBlockStockViewModel(IPluginSetting config, IFrameMenuCreator frameMenuCreator, IPluginMessageCenter pluginMessageCenter)
        {
            InitTitleBar();
            InitTable();
            if (pluginMessageCenter != null)
            {
                pluginMessageCenter.MessageReceived += OnMessageReceived;
                // The selected stock's detail goes to the group, as BlockStockController sends it to the host.
                StockDetailChanged += (info, security) => pluginMessageCenter.CastMessageToGroup(new StockDetailMessage { Info = info, Security = security });
            }
        }

        /// <summary>
        /// The block-type info and security of the stock selected in the table.
        /// </summary>
        public class StockDetailMessage : IPluginMessage
        {
            public StockBlockTypeInfo Info { get; set; }

            public Security Security { get; set; }
        }

        /// <summary>
        /// A theme chosen in the theme list of the same group.
        /// </summary>
        private void OnMessageReceived(IPluginMessage message)
        {
            // Messages of any other type, or with an empty theme name, are ignored.
            if (message is ThemeEventListViewModel.ThemeMessage themeMessage && !string.IsNullOrEmpty(themeMessage.ThemeName))
            {
                OnThemeChanged(themeMessage.ThemeName);
            }
        }

        /// <summary>
        /// 加载题材下所有板块的个股数据
        /// </summary>
        /// <param name="themeKey"></param>
        /// <returns></returns>
        public async Task LoadAllBlockStocksAsync(string themeKey)
        {
            if (string.IsNullOrEmpty(themeKey))
                return;

            // 清空之前的映射
            _stockBlockTypeMap.Clear();

            // 获取题材下所有板块
            var response = await HotThemeBlockStockService.GetBlockDataAsync(themeKey);
            // With no blocks, the map stays empty after the clear, so GetStockBlockType returns
            // null for every stock until the next successful load.
            if (response?.Data?.Blocks == null || !response.Data.Blocks.Any())
                return;

            // 遍历每个板块，获取其下的个股
            foreach (var block in response.Data.Blocks)
            {
                // 确定板块类型
                StockBlockTypeInfo blockTypeInfo = GetBlockTypeInfo(block.BlockType, block.BlockCode);

                // 获取板块下的个股
                await LoadBlockStocksAsync(themeKey, block.BlockCode, blockTypeInfo);
            }
        }

        /// <summary>
        /// 加载单个板块的个股数据
        /// </summary>
        private async Task LoadBlockStocksAsync(string themeKey, string blockCode, StockBlockTypeInfo blockTypeInfo)
        {
            // One request per block. The blocks are awaited one after another by the caller, so a
            // later block's results are written after an earlier one's.
            var response = await HotThemeBlockStockService.GetBlockStockDataAsync(themeKey, blockCode);
            if (response?.Data?.Stocks == null)
                return;

            // 将个股与板块类型的映射添加到字典中
            foreach (var stock in response.Data.Stocks)
            {
                // Empty codes are skipped. Keys are stored exactly as the service returns them;
                // OnSelectionChanged looks them up as market id, colon, code, so only entries in
                // that form are found from there.
                if (!string.IsNullOrEmpty(stock))
                {
                    // A stock listed under several blocks ends up with the info of the last block
                    // loaded, because each write replaces the previous one.
                    _stockBlockTypeMap[stock] = blockTypeInfo;
                }
            }
        }

        /// <summary>
        /// 获取板块类型信息
        /// </summary>
        private StockBlockTypeInfo GetBlockTypeInfo(string blockType, string blockCode)
        {
            // Maps the block type to the attribute key and index id; AttributeValue is always the
            // block code. Example: type "concept-subdivision" with code X gives key
            // "related_block_code", value X. Any other type, null included, falls to the
            // "industry" default, which shares its index id with "concept".
            return blockType switch
            {
                "concept" => new StockBlockTypeInfo
                {
                    AttributeKey = "related_index_code",
                    AttributeValue = blockCode,
                    IndexId = "zixun-concept-stock-explain"
                },
                "concept-subdivision" => new StockBlockTypeInfo
                {
                    AttributeKey = "related_block_code",
                    AttributeValue = blockCode,
                    IndexId = "zixun-concept-subdivision-stock-explain"
                },
                "custom-theme" => new StockBlockTypeInfo
                {
                    AttributeKey = "related_theme_id",
                    AttributeValue = blockCode,
                    IndexId = "zixun-custom-theme-stock-explain"
                },
                _ => new StockBlockTypeInfo
                {
                    AttributeKey = "industry",
                    AttributeValue = blockCode,
                    IndexId = "zixun-concept-stock-explain"
                }
            };
        }

        /// <summary>
        /// 根据股票代码获取板块类型信息
        /// </summary>
        /// <param name="stockCode">股票代码</param>
        /// <returns>板块类型信息，包含属性键、属性值和指数ID</returns>
        public StockBlockTypeInfo? GetStockBlockType(string stockCode)
        {
            // Checked first because ConcurrentDictionary throws on a null key.
            if (string.IsNullOrEmpty(stockCode))
                return null;

            // On a miss, TryGetValue leaves blockTypeInfo null, which is what is returned.
            _stockBlockTypeMap.TryGetValue(stockCode, out var blockTypeInfo);
            return blockTypeInfo;
        }

        /// <summary>
        /// 根据股票代码获取板块类型信息（兼容旧调用）
        /// </summary>
        /// <param name="stockCode"></param>
        /// <param name="attributeKey"></param>
        /// <param name="attributeValue"></param>
        /// <param name="indexId"></param>
        /// <returns></returns>
        public bool TryGetStockBlockType(string stockCode, out string attributeKey, out string attributeValue, out string indexId)
        {
            // The out values are set before the lookup, so a false result still hands back empty
            // strings rather than unset values.
            attributeKey = string.Empty;
            attributeValue = string.Empty;
            indexId = string.Empty;

            var blockTypeInfo = GetStockBlockType(stockCode);
            if (blockTypeInfo != null)
            {
                attributeKey = blockTypeInfo.AttributeKey;
                attributeValue = blockTypeInfo.AttributeValue;
                indexId = blockTypeInfo.IndexId;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Raised with the block info and the selected security. The constructor forwards each
        /// raise to the plugin group as a StockDetailMessage.
        /// </summary>
        public event Action<StockBlockTypeInfo, Security>? StockDetailChanged;

        #region 标题栏
        private void InitTitleBar()
        {
            // Each tab's Tag carries the HotThemeType that OnTabcontrolSelectionChanged switches
            // to.
            var toggletab = new ToggleTabControl();
            toggletab.TabItems = new List<ToggleTabItem>
            {
                new() { Header = "全部板块", Tag = HotThemeType.AllBlock },
                new() { Header = "全部个股", Tag = HotThemeType.AllStock },
            };
            // The left slot holds the mode tabs and the right slot holds the topic-sketch button.
            toggletab.SelectionChanged += OnTabcontrolSelectionChanged;
            TitleBarViewModel.SetSlotContent(PrefabComponent.Model.SlotPosition.LeftMain, toggletab);
            TitleBarViewModel.SetSlotContent(PrefabComponent.Model.SlotPosition.RightMain, CreateTopicSketch());
        }

        /// <summary>
        /// A clickable bordered label whose colours and text come from theme brush keys and a text
        /// resource key, so it follows the theme and language.
        /// </summary>
        private Border CreateTopicSketch()
        {
            var border = new Border()
            {
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(2),
                VerticalAlignment = VerticalAlignment.Center,
            };
            border.SetBackgroundKey(BrushKeys.Transparent);
            border.SetBorderBrushKey(BrushKeys.L2);
            border.MouseLeftButtonDown += OnBorderClick;

            var textBlock = new TextBlock
            {
                VerticalAlignment = VerticalAlignment.Center,
                FontSize = 12,
                Margin = new Thickness(8, 0, 8, 0),
            };
            textBlock.SetBackgroundKey(BrushKeys.Transparent);
            textBlock.SetForegroundKey(BrushKeys.C2);
            textBlock.SetTextKey("AllBlock.TopicSketch");
            border.Child = textBlock;
            return border;
        }

        private void OnBorderClick(object sender, MouseButtonEventArgs e)
        {
            // With no theme name yet, nothing opens and no action is reported.
            if (string.IsNullOrEmpty(ThemeSummaryViewModel.ThemeName))
            {
                return;
            }
            OnOpenTopicSketch?.Invoke(_topicSketchUrl + ThemeSummaryViewModel.ThemeName);
            // Reports the click to the action-tracking service, when that service is available.
            PrivotecCbas?.SendActionNew(29916, new CbasKeyInput { Key_value = Key.None },
                new CbasMouseInput(), "热门主题", "题材简图");
        }

        private void OnTabcontrolSelectionChanged(ToggleTabItem tabItem)
        {
            // Re-selecting the active mode does nothing, so the current tab is not reloaded.
            if (tabItem?.Tag is HotThemeType hotThemeType && hotThemeType != _dataSource.HotThemeType)
            {
                _dataSource.HotThemeType = hotThemeType;
                // The order is needed: the data is rebound for the new type first, then the
                // columns are updated to match it, and then the feed restarts.
                TableViewModel.SetTableData(_dataSource.DataSource, true);
                _dataSource.UpdateColumn(TableViewModel);
                _dataSource.StartDataFeed();
                IsAllBlock = hotThemeType == HotThemeType.AllBlock;
                PrivotecCbas?.SendActionNew(29916, new CbasKeyInput { Key_value = Key.None },
                    new CbasMouseInput(), "热门主题", "板块列表", IsAllBlock ? "全部板块" : "全部个股");
                if (IsAllBlock)
                {
                    // Leaving all-stock mode stops the second table's feed. Nothing restarts it
                    // here.
                    _blockStockDataSource.StopDataFeed();
                    // No frozen columns in all-block mode; three frozen columns in all-stock mode.
                    TableViewModel.FrozenColumnCount = 0;
                }
                else
                {
                    TableViewModel.FrozenColumnCount = 3;
                }
            }
        }
        #endregion


        #region 表格
        private void InitTable()
        {
            // GetVisibleRow lets the data source read the table's current visible range whenever
            // it needs it.
            _dataSource = new HotThemeDataSource()
            {
                GetVisibleRow = () => (TableViewModel.FirstVisibleRowIndex, TableViewModel.VisibleRowCount),
            };
            // The existing comment names the frozen columns as sequence number, block name and
            // block change.
            TableViewModel.FrozenColumnCount = 3; //冻结序号和板块名如板块跌幅

            // The data is bound before the columns are initialised and updated, the same order the
            // tab switch uses.
            TableViewModel.SetTableData(_dataSource.DataSource, true);
            _dataSource.InitColumn(TableViewModel);
            _dataSource.UpdateColumn(TableViewModel);
            TableViewModel.SelectionChanged += OnSelectionChanged;
            TableViewModel.VisibleRowsChanged += OnVisibleRowsChanged;
            TableViewModel.CellDoubleClicked += OnBlockDoubleClicked;
            TableViewModel.GetRowSecurity += GetRowSecurity;

            _blockStockDataSource = new HotThemeStockDataSource()
            {
                GetVisibleRow = () => (BlockStockViewModel.FirstVisibleRowIndex, BlockStockViewModel.VisibleRowCount),
            };
            BlockStockViewModel.FrozenColumnCount = 3;

            BlockStockViewModel.SetTableData(_blockStockDataSource, true);
            // The second table's column layout is built by the main data source, using its
            // all-stock columns.
            _dataSource.InitColumn(BlockStockViewModel);
            _dataSource.UpdateAllStockColumn(BlockStockViewModel);
            BlockStockViewModel.SelectionChanged += OnBlockStockSelectionChanged;
            BlockStockViewModel.CellDoubleClicked += OnBlockStockDoubleClicked;
            BlockStockViewModel.VisibleRowsChanged += OnBlockStockVisibleRowsChanged;
            BlockStockViewModel.GetRowSecurity += GetBlockStockRowSecurity;
        }


        /// <summary>
        /// 板块股票双击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBlockStockDoubleClicked(object sender, CellDoubleClickEventArgs e)
        {
            var data = _blockStockDataSource.GetData(e.RowIndex, 1); // 切换后也不变的列
            // Only a stock row with a usable Security raises OnSecurityClick; any other row does
            // nothing.
            if (data.FirstOrDefault()?.SourceObject is HotThemeStockModel stockData && !Security.IsNullOrBad(stockData.Security))
            {
                OnSecurityClick?.Invoke(stockData.Security);
            }
        }

        /// <summary>
        /// 板块双击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBlockDoubleClicked(object? sender, CellDoubleClickEventArgs e)
        {
            var data = _dataSource.GetData(e.RowIndex, 1); // 切换后也不变的列
            // Block rows act only when IsThsBlock is set. A usable Security is preferred.
            // Otherwise BlockCode is parsed as hex, for example "1A2B" becomes 6699, and sent with
            // SubField as a Block. An unparsable code does nothing.
            if (data.FirstOrDefault()?.SourceObject is HotThemeBlockModel blockData && blockData.IsThsBlock)
            {
                if (!Security.IsNullOrBad(blockData.Security))
                {
                    OnSecurityClick?.Invoke(blockData.Security);
                }
                else if (int.TryParse(blockData.BlockCode, NumberStyles.HexNumber, null, out var blockCode))
                {
                    OnBlockClick?.Invoke(new Block(blockCode, blockData.SubField));
                }
            }
            else if (data.FirstOrDefault()?.SourceObject is HotThemeStockModel stockData && !Security.IsNullOrBad(stockData.Security))
            {
                OnSecurityClick?.Invoke(stockData.Security);
            }
        }
        private void OnBlockStockVisibleRowsChanged(object? sender, VisibleRowsChangedEventArgs e)
        {
            _blockStockDataSource.OnVisibleRowsChanged(sender, e);
        }

        private Security? GetBlockStockRowSecurity(int row, int col)
        {
            return _blockStockDataSource.GetRowSecurity(row);
        }

        private void OnBlockStockSelectionChanged(object? sender, TableSelectionChangedEventArgs e)
        {
            // Selection changes that were not triggered by a row are ignored.
            if (!e.TriggerRow.HasValue)
                return;
            var security = _blockStockDataSource.GetRowSecurity(e.TriggerRow.Value);
            // The block info comes from the row selected in the main table and is rebuilt from its
            // type and code, not read from the stock map. With no main selection, null fails the
            // >= 0 test, so only TableSelectionChanged is raised.
            var selectedRow = TableViewModel.TableViewModel.SelectedRows?.FirstOrDefault();
            if (selectedRow >= 0 && _dataSource.GetData(selectedRow.Value, 1).FirstOrDefault()?.SourceObject is HotThemeBlockModel blockData)
            {
                StockBlockTypeInfo blockTypeInfo = GetBlockTypeInfo(blockData.BlockType, blockData.BlockCode);
                StockDetailChanged?.Invoke(blockTypeInfo, security);
            }
            TableSelectionChanged?.Invoke(security);
        }

        private Security? GetRowSecurity(int row, int col)
        {
            return _dataSource.GetRowSecurity(row);
        }

        public event Action<Security>? TableSelectionChanged;

        public event Action<Security>? OnSecurityClick;
        public event Action<Block>? OnBlockClick;

        /// <summary>
        /// 表格选中，获取相关介绍股票并发布实时行情
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSelectionChanged(object sender, TableSelectionChangedEventArgs e)
        {
            if (!e.TriggerRow.HasValue)
                return;
            // In all-block mode this is the block row's security, and it is used for the ETF
            // lookup.
            var security = _dataSource.GetRowSecurity(e.TriggerRow.Value);
            // Stock-mode path: block info comes from the map built by LoadAllBlockStocksAsync. A
            // stock missing from the map still raises TableSelectionChanged.
            if (!Security.IsNullOrBad(security) && !IsAllBlock)
            {
                var blockTypeInfo = GetStockBlockType(security.Market.OldIdOrNewMarket + ":" + security.Code);
                if (blockTypeInfo != null)
                {
                    StockDetailChanged?.Invoke(blockTypeInfo, security);
                }
                TableSelectionChanged?.Invoke(security);
            }

            // The block's code retargets the second table. The ETF lookup runs without being
            // awaited, so the handler returns at once, and late replies are filtered by the
            // request id.
            if (IsAllBlock)
            {
                var blockCode = _dataSource.GetRowBlockCode(e.TriggerRow.Value);
                _blockStockDataSource.BlockCode = blockCode;
                UpdateRelatedStockDataAsync(security);
            }
            else
            {
                // Stock mode hides the ETF area. The ETF fields and subscription are left as they
                // are.
                IsRelatedETF = false;
            }
        }

        public Action<Security>? OnJumpByEtfUrlOpen { get; set; }

        /// <summary>
        /// 相关介绍股票
        /// </summary>
        public Action<Security>? OnByEtf { get; set; }

        public Action<string>? OnOpenTopicSketch { get; set; }

        public Action<string>? OnTopicSketchChanged { get; set; }


        /// <summary>
        /// Does nothing until a lookup has stored a usable ETF. Both commands report their action
        /// after calling back.
        /// </summary>
        public void ByETFCommand()
        {
            if (Security.IsNullOrBad(_etfSecurity))
            {
                return;
            }
            OnByEtf?.Invoke(_etfSecurity);
            PrivotecCbas?.SendActionNew(29916, new CbasKeyInput { Key_value = Key.None },
                new CbasMouseInput(), "热门主题", "板块列表", "购 ETF");
        }

        public void JumpCommand()
        {
            if (Security.IsNullOrBad(_etfSecurity))
            {
                return;
            }
            OnJumpByEtfUrlOpen?.Invoke(_etfSecurity);
            PrivotecCbas?.SendActionNew(29916, new CbasKeyInput { Key_value = Key.None },
                new CbasMouseInput(), "热门主题", "板块列表", "页面跳转");
        }

        /// <summary>
        /// 更新相关介绍股票数据
        /// </summary>
        /// <param name="security"></param>
        private async Task UpdateRelatedStockDataAsync(Security? security)
        {
            // Old state is dropped before any await. Pushes for the previous ETF stop, and both
            // commands stay inert until this lookup succeeds or is overtaken.
            var requestId = ++_relatedStockRequestId;
            _pushWrapper?.Close();
            _pushWrapper = null;
            _etfSecurity = null;
            _jumpUrl = string.Empty;
            // A bad or missing security resets the display without a request.
            if (Security.IsNullOrBad(security))
            {
                IsRelatedETF = false;
                EtfName = "--";
                EtfRisePercent = "--";
                PercentageColor = BrushKeys.DataUnchanged;
                return;
            }
            var response = await HotThemeBlockStockService.GetRelatedStockAsync(security);
            // A newer selection started while this one was waiting, so this reply is stale.
            if (requestId != _relatedStockRequestId)
                return;
            // A missing market or code is treated the same as no related ETF.
            if (response?.Data is null
                || string.IsNullOrEmpty(response?.Data?.EtfMarket)
                || string.IsNullOrEmpty(response?.Data?.EtfCode))
            {
                IsRelatedETF = false;
                EtfName = "--";
                EtfRisePercent = "--";
                PercentageColor = BrushKeys.DataUnchanged;
                return;
            }

            // The built security is checked too, since a non-empty market and code can still
            // produce a bad one.
            var etf = new Security(response.Data.EtfMarket, response.Data.EtfCode);
            if (Security.IsNullOrBad(etf))
            {
                IsRelatedETF = false;
                EtfName = "--";
                EtfRisePercent = "--";
                PercentageColor = BrushKeys.DataUnchanged;
                return;
            }


            // The ETF is committed only after every check has passed.
            IsRelatedETF = true;
            _etfSecurity = etf;
            _jumpUrl = response.Data.Jump;
            EtfName = response?.Data?.EtfName;

            // 定义请求实时数据的参数
            IRealtimeQuoteParameters queryRealtimeDataParameters
                = PrivotecContext.DataAccessor.ParameterFactory.Realtime.Create(new List<Security> { etf }, _fields);

            // 请求实时数据
            var realtimeData = await PrivotecContext.DataAccessor.RequestRealtimeDataAsync(queryRealtimeDataParameters);
            // Checked again, because the selection can change during the quote request.
            if (requestId != _relatedStockRequestId)
                return;
            var value = realtimeData.GetDoubleValue(_etfSecurity, QuoteFields.rise_percentage);

            // The converters get the value both directly and in this field map.
            var data = new Dictionary<Field, object?> { { QuoteFields.rise_percentage, value } };
            // 设置显示文本
            EtfRisePercent = PrivotecContext.GetInterface<IDisplaySchemeManager>().FieldTextConverter.GetText(_etfSecurity, QuoteFields.rise_percentage, value, "brand_percentage", data);

            // 显示数据颜色改变
            PercentageColor = PrivotecContext.GetInterface<IDisplaySchemeManager>().ColorKeyConverter.GetColor(_etfSecurity, QuoteFields.rise_percentage, "rise_fall_by_zero", data);

            // Switches from the one-off value to live pushes for the same ETF.
            DoSubscribe(etf);
        }

        private void DoSubscribe(Security security)
        {
            _pushWrapper?.Close();
            _pushWrapper = null;
            // The subscription is opened only in all-block mode. Otherwise the old one is closed
            // and none replaces it.
            if (IsAllBlock)
            {
                _pushWrapper = DataAccessor.SubscribeRealtime(DataAccessor.ParameterFactory.Realtime.Create(new List<Security> { security }, _fields));
                _pushWrapper.ParseDataPushed += OnPushed;
            }

        }

        private void OnPushed(IPushWrapper<IRealtimeSubScribeData> wrapper, IRealtimeSubScribeData? pushdata)
        {
            // Pushes are ignored unless an ETF is set and the push holds its rise percentage.
            if (Security.IsNullOrBad(_etfSecurity) ||
                pushdata?.Data?.TryGetValue(_etfSecurity, out var dict) != true ||
                !dict.TryGetValue(QuoteFields.rise_percentage, out var value))
            {
                return;
            }

            // 将 value 转换为 double 类型
            double numericValue = double.NaN;
            // JsonElement.TryGetDouble throws InvalidOperationException when the element is not a
            // number, for example a JSON string "1.5". The catch turns that into NaN. Other values
            // go through double.TryParse with the current culture. NaN is passed to the
            // converters, not skipped.
            try
            {
                if (value is JsonElement jsonElement)
                {
                    if (!jsonElement.TryGetDouble(out numericValue))
                    {
                        numericValue = double.NaN;
                    }
                }
                else if (!double.TryParse(value?.ToString(), out numericValue))
                {
                    numericValue = double.NaN;
                }
            }
            catch
            {
                numericValue = double.NaN;
            }

            var data = new Dictionary<Field, object?> { { QuoteFields.rise_percentage, numericValue } };
            // 设置显示文本
            EtfRisePercent = PrivotecContext.GetInterface<IDisplaySchemeManager>().FieldTextConverter.GetText(_etfSecurity, QuoteFields.rise_percentage, numericValue, "brand_percentage", data);

            // 显示数据颜色改变
            PercentageColor = PrivotecContext.GetInterface<IDisplaySchemeManager>().ColorKeyConverter.GetColor(_etfSecurity, QuoteFields.rise_percentage, "rise_fall_by_zero", data);
        }

        #endregion
        /// <summary>
        /// Starts the summary, then the main feed, then rebuilds the stock map for the current
        /// theme key. That rebuild is not awaited, and an empty key returns at once.
        /// </summary>
        public override void Start()
        {
            ThemeSummaryViewModel.Start();
            _dataSource.StartDataFeed();
            LoadAllBlockStocksAsync(_blockStockDataSource.ThemeKey);
        }
        /// <summary>
        /// Sets the theme on both data sources and the summary, rebuilds the stock map without
        /// awaiting it, and publishes the new topic-sketch address.
        /// </summary>
        public void OnThemeChanged(string themeKey)
        {
            if (_dataSource != null)
            {
                _blockStockDataSource.ThemeKey = themeKey;
                _dataSource.ThemeKey = themeKey;
            }
            ThemeSummaryViewModel.ThemeName = themeKey;
            LoadAllBlockStocksAsync(themeKey);
            OnTopicSketchChanged?.Invoke(_topicSketchUrl + themeKey);
        }
        /// <summary>
        /// Stops the summary and both table feeds. The ETF subscription is left open.
        /// </summary>
        public override void Stop()
        {
            ThemeSummaryViewModel.Stop();
            _dataSource.StopDataFeed();
            _blockStockDataSource.StopDataFeed();
        }

        /// <summary>
        /// Forwards scroll changes so the main data source can follow the visible rows.
        /// </summary>
        private void OnVisibleRowsChanged(object sender, VisibleRowsChangedEventArgs e)
        {
            _dataSource.OnVisibleRowsChanged(sender, e);
        }
    }
}
