/*
 * Loads the hot or all theme list over HTTP, sorts and formats it, and keeps one item selected.
 * The selected theme is broadcast to the plugin group so the block event view model can load that
 * theme's events. Switching tabs clears the list and the remembered selection, then loads the new
 * tab. Start loads the current tab and registers with the global timer using an interval argument
 * of 10; each tick reloads the same tab. After a reload the previous theme is reselected by name,
 * or else the first item. A change of theme name raises ThemeChanged, casts a ThemeMessage and
 * reports a user action.
 */
using PrefabComponent.Base;
using PrefabComponent.Plugin.Interface; // For PrefabDescription, IPluginSetting, IFrameMenuCreator, IPluginMessageCenter
using System.Windows; // For Application.Current.Dispatcher
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Linq;
using System.Windows.Threading; // Added for UI thread operations
using Privotec.UI;
using Privotec.Context;
using PrefabComponent;
using System.Threading.Tasks;
using PrefabComponent.Util;
using PrefabComponent.ViewModel;
using CommunityToolkit.Mvvm.ComponentModel;

namespace PrefabComponent.Business.ThemeEventList.ViewModel
{
    public partial class ThemeEventListViewModel : BaseViewModel, ITimerCallBackSettable
    {
        // Constants
        private const long ThirtyDaysInSeconds = 2592000; // 30 * 24 * 60 * 60 = 30天
        private const string BaseUrl = "http://apigate.example/d/platform/event/hot_theme/v1/themes";
        private readonly IPluginMessageCenter _pluginMessageCenter;
        #region Properties

        /// <summary>
        /// Starts at the enum's default value; only a tab selection change assigns it.
        /// </summary>
        public ThemeEventListTabType CurrentTab { get; private set; }

        /// <summary>
        /// 当前被选中的题材名称变化时触发
        /// </summary>
        public event Action<string>? ThemeChanged;

        private ThemeEventItem? selectedItem;

        /// <summary>
        /// Last broadcast theme name; it suppresses repeat notifications and is reset on tab change
        /// and Stop.
        /// </summary>
        private string? selectedThemeName;

        /// <summary>
        /// 绑定数据源，控制高亮与左侧竖线显示
        /// </summary>
        public ThemeEventItem? SelectedItem
        {
            get => selectedItem;
            set
            {
                // SetProperty returns false only for the same reference. Reloads create new item
                // objects, so reselecting a matching item still runs this block and refreshes
                // every IsSelected flag.
                if (SetProperty(ref selectedItem, value))
                {
                    foreach (var item in Items)
                    {
                        item.IsSelected = item == value;
                    }
                    OnSelectedItemChanged(value);
                }
            }
        }

        private void OnSelectedItemChanged(ThemeEventItem? value)
        {
            // Compared by name, not by item, so a timer reload that picks the same theme in fresh
            // objects sends no duplicate message or action report.
            if (value != null && selectedThemeName != value.ThemeName)
            {
                selectedThemeName = value.ThemeName;
                ThemeChanged?.Invoke(value.ThemeName);
                _pluginMessageCenter?.CastMessageToGroup(new ThemeMessage { ThemeName = value.ThemeName });
                var tabName = CurrentTab == ThemeEventListTabType.Hot ? "热门" : "全部";
                PrivotecCbas?.SendActionNew(29905, new(), new(), [
                    "热门主题",
                    "题材列表",
                    $"{tabName}tab选中题材",
                    value.ThemeName
                ]);
            }
        }

        /// <summary>
        /// The ObservableProperty generator turns these fields into the ViewState and StateText
        /// properties that SetState assigns.
        /// </summary>
        [ObservableProperty] private ThemeEventListState viewState = ThemeEventListState.Empty;
        [ObservableProperty] private string stateText = string.Empty;

        #region Properties for Item

        public CustomTabControlViewModel TabViewModel { get; } = new CustomTabControlViewModel();

        public BulkObservableCollection<ThemeEventItem> Items { get; } = new BulkObservableCollection<ThemeEventItem>();

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// 产品VM构造函数，接收产品基类参数
        /// </summary>
        public ThemeEventListViewModel(IPluginSetting config, IFrameMenuCreator frameMenuCreator, IPluginMessageCenter pluginMessageCenter)
        {
            InitializeTabs();
            ClearAndSetState();
            _pluginMessageCenter = pluginMessageCenter;
        }

        public void InitializeTabs()
        {
            // Each tag carries the tab enum value that OnTabSelectionChanged reads back.
            var tabs = new List<CustomTabItemViewModel>
            {
                new CustomTabItemViewModel { HeaderContent = "热门", Tag = ThemeEventListTabType.Hot },
                new CustomTabItemViewModel { HeaderContent = "全部", Tag = ThemeEventListTabType.All },
            };

            TabViewModel.ItemNormalForeground = BrushKeys.C3;
            TabViewModel.ItemSelectedForeground = BrushKeys.Cyan6;
            TabViewModel.HeaderFontSize = 16;
            TabViewModel.HeaderFontWeight = FontWeights.Bold;
            TabViewModel.ItemMargin = new Thickness(0, 0, 2, 0);
            TabViewModel.LineHeight = 0; // 隐藏Tab下的高亮条
            TabViewModel.UpdateTabItems(tabs);
            TabViewModel.OnTabSelectionChanged = OnTabSelectionChanged;
        }

        private void OnTabSelectionChanged(object? tag)
        {
            // Tags that are not the tab enum are ignored, and choosing the current tab again does
            // nothing.
            if (tag is ThemeEventListTabType listTabType)
            {
                if (listTabType != CurrentTab)
                {
                    ClearAndSetState();
                    // Clearing the remembered name makes the new tab's first item be broadcast
                    // even if its name matches the old selection.
                    selectedThemeName = null;
                    CurrentTab = listTabType;
                    LoadDataAsync(listTabType);

                    var tabName = listTabType == ThemeEventListTabType.Hot ? "热门" : "全部";
                    PrivotecCbas?.SendActionNew(29905, new(), new(), [
                        "热门主题",
                        "题材列表",
                        "切换tab",
                        tabName
                    ]);
                }
            }
        }

        public async override void Start()
        {
            // Not awaited. Unregistering before registering keeps one timer entry if Start runs
            // twice.
            LoadDataAsync(CurrentTab);

            PrivotecContextHelper.PrivotecContext?.GetInterface<IGlobalTimer>()
                   ?.UnRegistry(this);
            PrivotecContextHelper.PrivotecContext?.GetInterface<IGlobalTimer>()
                   ?.Registry(this, 10);
        }

        public async override void Stop()
        {
            // The next load after a restart therefore broadcasts its selection again.
            selectedThemeName = null;
            PrivotecContextHelper.PrivotecContext?.GetInterface<IGlobalTimer>()
                   ?.UnRegistry(this);
        }

        public void TimerElapedCallBack()
        {
            LoadDataAsync(CurrentTab);
        }

        #endregion

        #region Data Binding Methods

        /// <summary>
        /// 异步加载数据，根据当前选中的Tab类型
        /// </summary>
        public async Task LoadDataAsync(ThemeEventListTabType tab)
        {
            PrefabLogger.Debug($"ThemeEventList request start: tab={tab}");
            // Hot maps to tab=hot; any other tab value maps to tab=all.
            var tabParam = tab == ThemeEventListTabType.Hot ? "hot" : "all";
            string url = $"{BaseUrl}?tab={tabParam}";

            try
            {
                var jsonString = await PrivotecContext.DataAccessor.DataProviders.HttpProvider.HttpGetStringAsync(url, new Dictionary<string, string>());
                var root = JsonSerializer.Deserialize<ThemeEventListResponse>(jsonString);
                if (root?.StatusCode == 0 && root.Data != null)
                {
                    // Nameless themes are dropped. Themes with a value come first, by value
                    // descending, then by name. Example: B=5, A=null, C=12 order as C, B, A and
                    // get serial numbers 1 to 3.
                    var displayItems = root.Data.Themes
                        .Where(r => !string.IsNullOrEmpty(r.ThemeName))
                        .OrderByDescending(r => r.SortValue.HasValue)
                        .ThenByDescending(r => r.SortValue)
                        .ThenBy(r => r.ThemeName)
                        .Select((r, index) => new ThemeEventItem
                        {
                            SerialNumber = index + 1,
                            ThemeName = r.ThemeName,
                            SortValue = r.SortValue,
                            LatestEventTime = r.LatestEventTime,
                            IsHighlighted = false,
                            ThemeNameColor = BrushKeys.Gray9,
                            MetricTextColor = GetMetricColor(tab, r.SortValue),
                            NormalBackgroundColor = BrushKeys.Transparent,
                            SelectedBackgroundColor = BrushKeys.T2
                        })
                        .ToList();

                    foreach (var item in displayItems)
                    {
                        // Filled in after the sort, from the tab and each item's stored SortValue.
                        item.MetricText = FormatMetricText(tab, item.SortValue);
                    }

                    PrefabLogger.Debug($"ThemeEventList request success: tab={tab}, count={displayItems.Count}");
                    // Replacing items and choosing the selection are queued to the UI thread.
                    // SetState below runs at once on the calling thread, so the state can change
                    // before the new items appear.
                    Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
                    {
                        Items.ReplaceRange(displayItems);
                        // An empty result leaves SelectedItem unchanged.
                        if (Items.Count > 0)
                        {
                            if (!string.IsNullOrEmpty(selectedThemeName))
                            {
                                // Matched by name because the reloaded items are new objects. If
                                // the theme has dropped out, the first item is chosen and, since
                                // its name differs, broadcast.
                                var item = Items.FirstOrDefault(i => i.ThemeName == selectedThemeName);
                                if (item != null)
                                {
                                    SelectedItem = item;
                                }
                                else
                                {
                                    SelectedItem = Items[0];
                                }
                            }
                            else
                            {
                                SelectedItem = Items[0];
                            }
                        }
                    }));

                    if (displayItems.Count > 0)
                    {
                        SetState(ThemeEventListState.Success);
                    }
                    else
                    {
                        SetState(ThemeEventListState.Empty);
                    }
                }
                else
                {
                    // A bad status or missing data leaves the list and ViewState at their previous
                    // values.
                    PrefabLogger.Error("热门主题 热门主题列表数据接口返回格式错误!");
                }
            }
            catch (Exception e)
            {
                // Request and JSON failures are only logged; the list and state are kept.
                PrefabLogger.Error($"热门主题 热门主题列表数据请求失败!");
            }
        }

        /// <summary>
        /// Null shows dashes. On the hot tab, an absolute value of 10000 or more is shown in
        /// ten-thousands with one decimal: 23456 gives 2.3 before the unit suffix, while 9999 stays
        /// whole. On the all tab, values show as a percentage with two decimals and a plus sign
        /// when positive: 1.234 gives +1.23% and -0.5 gives -0.50%.
        /// </summary>
        public static string FormatMetricText(ThemeEventListTabType tab, double? sortValue)
        {
            if (sortValue == null)
            {
                return "--";
            }

            var val = sortValue.Value;
            if (tab == ThemeEventListTabType.Hot)
            {
                if (Math.Abs(val) >= 10000)
                {
                    var w = val / 10000.0;
                    return $"{w:0.0}万热度";
                }
                return $"{val:0}热度";
            }
            else
            {
                if (val > 0)
                {
                    return $"+{val:0.00}%";
                }
                else if (val < 0)
                {
                    return $"{val:0.00}%";
                }
                return $"0.00%";
            }
        }

        /// <summary>
        /// The hot tab always uses red. On the all tab, a positive value is red, a negative one
        /// green, and zero or a missing value gray.
        /// </summary>
        private static string GetMetricColor(ThemeEventListTabType tab, double? sortValue)
        {
            if (tab == ThemeEventListTabType.Hot)
            {
                return BrushKeys.Red6;
            }

            if (sortValue == null || sortValue == 0)
            {
                return BrushKeys.Gray9;
            }

            return sortValue > 0 ? BrushKeys.Red6 : BrushKeys.Green6;
        }

        private void SetState(ThemeEventListState state)
        {
            ViewState = state;
            // Only Empty has a text; every other state clears StateText.
            StateText = state switch
            {
                ThemeEventListState.Empty => "暂无数据",
                _ => string.Empty
            };
        }

        private void ClearAndSetState()
        {
            // Items is bound to the UI, so the clear is queued on the dispatcher while the Empty
            // state is set right away.
            Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
            {
                Items.Clear();
            }));
            SetState(ThemeEventListState.Empty);
        }

        /// <summary>
        /// Cast to the group on a change of selected name; the block event view model matches this
        /// exact type and reads ThemeName.
        /// </summary>
        public class ThemeMessage : IPluginMessage
        {
            public string? ThemeName { get; set; }
        }
        #endregion
    }
}
