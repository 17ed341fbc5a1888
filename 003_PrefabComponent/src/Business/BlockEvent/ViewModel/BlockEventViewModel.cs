/*
 * Fetches the driving events of one theme over HTTP and shows them as a timeline. The theme name
 * arrives as a group message from the theme list view model. Setting ThemeName to a new value
 * calls Start, which requests at once and re-registers with the global timer using an interval
 * argument of 60. Each tick refetches for the current theme. Parsed events are filtered and
 * rebuilt into timeline items on the UI dispatcher. Link clicks are forwarded through EventClicked
 * and reported as a user action.
 */
using PrefabComponent.Base;
using PrefabComponent.Plugin.Interface; // For PrefabDescription, IPluginSetting, IFrameMenuCreator, IPluginMessageCenter
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using PrefabComponent.ViewModel;
using Privotec.Context;
using System.Web;
using PrefabComponent.Business.BlockEvent.Model;
using PrefabComponent.Business.ThemeEventList.ViewModel;
using PrefabComponent.Util;
using Privotec.UI;

namespace PrefabComponent.Business.BlockEvent.ViewModel
{
    public partial class BlockEventViewModel : BaseViewModel, ITimerCallBackSettable
    {
        // Constants
        private const string BaseUrl = "http://apigate.example/d/platform/event/hot_theme/v1/themes/events?theme_key=";
        /// <summary>
        /// May be null; the constructor subscribes to it only when one is supplied.
        /// </summary>
        private readonly IPluginMessageCenter _pluginMessageCenter;

        #region Public property

        public event Action<BlockEventClickArgs>? EventClicked;

        #endregion

        #region Properties
        public TimelineExpViewModel TimelineExpViewModel { get; }

        private string? _themeName = null;
        /// <summary>
        /// Null, empty or unchanged values are ignored, so a repeated message for the same theme
        /// starts no new request and leaves the timer alone.
        /// </summary>
        public string? ThemeName
        {
            get => _themeName;
            set
            {
                if (string.IsNullOrEmpty(value) || value.Equals(_themeName))
                {
                    return;
                }
                _themeName = value;
                Start();
            }
        }

        #endregion

        /// <summary>
        /// Looked up on every access and null without a context, which is why each log call uses ?.
        /// </summary>
        private static ILogger? PrefabLogger => PrivotecContextHelper.PrivotecContext?.GetInterface<ILogger>();

        #region Constructors

        /// <summary>
        /// 产品VM构造函数，接收产品基类参数
        /// </summary>
        public BlockEventViewModel(IPluginSetting config, IFrameMenuCreator frameMenuCreator, IPluginMessageCenter pluginMessageCenter)
        {
            // 初始化时间线数据
            TimelineExpViewModel = new TimelineExpViewModel
            {
                Items = [],
                IsDataAvailable = false,
                IconKey = "Icon.NoData",
                NoDataTextKey = BrushKeys.C3
            };
            // 监听外部跳转事件
            TimelineExpViewModel.OnLinkClick += OnLinkClicked;
            _pluginMessageCenter = pluginMessageCenter;
            if (_pluginMessageCenter != null)
            {
                _pluginMessageCenter.MessageReceived += OnMessageReceived;
            }
        }

        /// <summary>
        /// A theme chosen in the theme list of the same group.
        /// </summary>
        private void OnMessageReceived(IPluginMessage message)
        {
            // Messages of other types on the group are ignored, and an empty name in the message
            // is dropped by the ThemeName setter.
            if (message is ThemeEventListViewModel.ThemeMessage themeMessage)
            {
                ThemeName = themeMessage.ThemeName;
            }
        }

        private void OnLinkClicked(TimeLineItem item)
        {
            var args = new BlockEventClickArgs
            {
                Title = item.Title,
                Url = item.LinkUrl,
            };
            EventClicked?.Invoke(args);
            PrivotecContextHelper.PrivotecContext?.GetInterface<IPrivotecCbas>()
                ?.SendActionNew(29906, new(), new(), [
                    "热门主题",
                    "驱动事件",
                    $"点击原文链接"
                ]);
        }

        /// <summary>
        /// The request is started without awaiting it. Unregistering first keeps a single timer
        /// entry even though Start runs again on every theme change.
        /// </summary>
        public async override void Start()
        {
            RequestBlockEvents();
            PrivotecContextHelper.PrivotecContext?.GetInterface<IGlobalTimer>()
                   ?.UnRegistry(this);
            PrivotecContextHelper.PrivotecContext?.GetInterface<IGlobalTimer>()
                   ?.Registry(this, 60);
        }

        public async override void Stop()
        {
            PrivotecContextHelper.PrivotecContext?.GetInterface<IGlobalTimer>()
                   ?.UnRegistry(this);
        }


        /// <summary>
        /// Reads ThemeName at tick time, so a theme change made between ticks is picked up by the
        /// next refresh.
        /// </summary>
        public void TimerElapedCallBack()
        {
            RequestBlockEvents();
        }

        #endregion

        #region Data Binding Methods

        private async Task RequestBlockEvents()
        {
            // With no theme the timeline is emptied and no request is sent; IsDataAvailable keeps
            // its last value.
            if (string.IsNullOrEmpty(ThemeName))
            {
                TimelineExpViewModel.Items.Clear();
                return;
            }
            PrefabLogger?.Debug($"BlockEvent RequestData started for key: {ThemeName}");
            // The theme becomes the theme_key query value, so it is URL-encoded; a space, for
            // example, becomes '+'.
            var url = $"{BaseUrl}{HttpUtility.UrlEncode(ThemeName)}";
            try
            {
                var response = await PrivotecContext.DataAccessor.DataProviders.HttpProvider.HttpGetStringAsync(url, []);
                var apiResponse = JsonSerializer.Deserialize<BlockEventModel.BlockEventResponse>(response);
                // Only status 0 with a data object counts as success. Any other code, or a body
                // that deserializes to null, is logged and leaves the current timeline untouched.
                if (apiResponse?.StatusCode == 0 && apiResponse.Data != null)
                {
                    // Items is bound to the UI, so it is rebuilt on the dispatcher thread rather
                    // than on the thread that completed the HTTP call.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(() =>
                    {
                        UpdateTimelineItems(apiResponse.Data.Events);
                    });
                }
                else
                {
                    PrefabLogger?.Error("热门主题 板块事件数据接口返回格式错误!");
                }
            }
            catch (Exception e)
            {
                // Network and JSON failures both end here, and the existing timeline stays as it
                // was.
                PrefabLogger?.Error("热门主题 板块事件数据请求失败!");
            }
        }

        /// <summary>
        /// Rebuilds the timeline from scratch and expands only the first event that is shown, not
        /// the first one received. Events with no title, no content or an unreadable date are skipped.
        /// </summary>
        private void UpdateTimelineItems(List<BlockEventModel.BlockEventInfo> events)
        {
            TimelineExpViewModel.Items.Clear();
            bool isFirst = true;
            foreach (var ev in events)
            {
                // 检查必要字段是否为空 
                if (string.IsNullOrEmpty(ev.EventTitle) ||
                    string.IsNullOrEmpty(ev.EventContent) ||
                    !DateTime.TryParse(ev.EventDate, out var eventDate))
                {
                    continue;
                }
                // Date holds the parsed value, while LinkPrefixText shows the date string exactly
                // as received.
                var timelineItem = new TimeLineItem
                {
                    Date = eventDate,
                    Title = ev.EventTitle!,
                    Content = ev.EventContent!,
                    LinkUrl = ev.EventJumpUrl,
                    LinkPrefixText = ev.EventDate,
                    TextColor = BrushKeys.Gray8,
                    ExpandTextColor = BrushKeys.Blue6,
                    LineColorKey = BrushKeys.Gray6,
                    TitleColorKey = BrushKeys.Gray9,
                    IsExpanded = isFirst // 默认展开第一个
                };
                TimelineExpViewModel.Items.Add(timelineItem);
                isFirst = false;
            }
            // False when every event was skipped; for example, three events that all have empty
            // content leave Count at 0.
            TimelineExpViewModel.IsDataAvailable = TimelineExpViewModel.Items.Count > 0;
        }

        #endregion
    }
}
