/*
 * Owns the component's settings and its two child view models, and is the one place where a Top-N
 * or data-mode change is applied. The setting is updated, written back through SaveConfig, and
 * then the content view model reloads. Changes arrive either from the title bar's IndexChanged and
 * DataModeChanged events, which Start subscribes and Stop removes, or from MCP actions dispatched
 * by ExecuteMcpAction, which also update the title bar's selection. LoadConfig runs in the
 * constructor before the children are built, so both children receive the same settings object.
 */
using Privotec.Util;
using Newtonsoft.Json.Linq;
using PrefabComponent.Base;
using PrefabComponent.Plugin.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace PrefabComponent
{
    /// <summary>
    /// 资金流向云组件总 ViewModel
    /// 同时承载顶栏 + 词云两个子 VM；view 端把 DataContext 显式赋给两个子 view。
    /// </summary>
    public class MoneyFlowCloudPanelViewModel : BaseViewModel
    {
        /// <summary>
        /// These action names are matched in ExecuteMcpAction and repeat the strings in Supported,
        /// so the two must change together.
        /// </summary>
        private const string ActGetData = "get_component_data";
        private const string ActGetStatus = "get_status";
        private const string ActSetTopN = "set_top_n";
        private const string ActSetDataMode = "set_data_mode";

        protected IFrameMenuCreator SystemMenu { get; set; }

        protected IPluginSetting Config { get; set; }

        private MoneyFlowCloudTitleBarViewModel _titleBarVM;
        private MoneyFlowCloudViewModel _contentVM;
        private MoneyFlowCloudSettingViewModel _settingViewModel;

        public string ComponentType { get; } = MoneyFlowCloudConstants.ComponentType;

        public MoneyFlowCloudTitleBarViewModel TitleBarViewModel => _titleBarVM;

        public MoneyFlowCloudViewModel ContentViewModel => _contentVM;

        public MoneyFlowCloudPanelViewModel(IPluginSetting config, IFrameMenuCreator frameMenu, IPluginMessageCenter msgCenter)
        {
            SystemMenu = frameMenu;
            Config = config;

            // Must run before the child view models are created, because they receive
            // _settingViewModel, which stays null until LoadConfig sets it. A null config object
            // passes null through here.
            LoadConfig(config?.PluginSetting);

            _titleBarVM = new MoneyFlowCloudTitleBarViewModel(_settingViewModel, frameMenu);
            _contentVM = new MoneyFlowCloudViewModel(_settingViewModel, frameMenu, msgCenter);
        }

        public override void LoadConfig(string config)
        {
            // When JsonHelper reports failure, a new settings object with its defaults is used
            // instead.
            if (!JsonHelper.DeserializeObject(config, out MoneyFlowCloudSettingViewModel? settingViewModel))
            {
                settingViewModel = new MoneyFlowCloudSettingViewModel();
            }

            // Fills blanks left when stored JSON had the field null or empty. Non-empty stored
            // values are kept without being checked against the allowed lists.
            if (string.IsNullOrEmpty(settingViewModel.IndexType))
            {
                settingViewModel.IndexType = MoneyFlowCloudConstants.TopN_20;
            }

            if (string.IsNullOrEmpty(settingViewModel.DataMode))
            {
                settingViewModel.DataMode = MoneyFlowCloudConstants.DataMode_Stock;
            }

            _settingViewModel = settingViewModel;
        }

        public override string SaveConfig()
        {
            // Serializes the settings, stores the string on Config and returns that same string.
            // Config must be non-null here.
            return Config.PluginSetting = JsonHelper.SerializeObjectByModel(_settingViewModel);
        }

        // ===== MCP 算子 =====

        private static readonly string[] Supported = { "get_component_data", "get_status", "set_top_n", "set_data_mode" };

        /// <summary>
        /// Returns a new list on each call, so callers may change it without touching Supported.
        /// </summary>
        public List<string> GetSupportedActions()
        {
            return Supported.ToList();
        }

        public JObject ExecuteMcpAction(string action, JObject parameters)
        {
            // A null or unknown action falls to the default arm and returns success false, with
            // the action name in the message.
            return action switch
            {
                ActGetData => GetComponentData(),
                ActGetStatus => GetStatus(),
                ActSetTopN => SetTopN(parameters),
                ActSetDataMode => SetDataMode(parameters),
                _ => new JObject { ["success"] = false, ["message"] = "不支持: " + action }
            };
        }

        /// <summary>get_component_data：输出当前画面摘要——顶栏筛选状态 + 流入/流出榜</summary>
        private JObject GetComponentData()
        {
            // The inflow and outflow arrays are built from the content view model's lists at call
            // time. Each item holds only its id, name and money value.
            return new JObject
            {
                ["success"] = true,
                ["componentName"] = ComponentType,
                ["indexType"] = _settingViewModel.IndexType,
                ["dataMode"] = _settingViewModel.DataMode,
                ["inflow"] = new JArray(_contentVM.InflowItems.Select(i => new JObject { ["id"] = i.Id, ["name"] = i.Name, ["moneyValue"] = i.MoneyValue })),
                ["outflow"] = new JArray(_contentVM.OutflowItems.Select(i => new JObject { ["id"] = i.Id, ["name"] = i.Name, ["moneyValue"] = i.MoneyValue }))
            };
        }

        /// <summary>get_status：当前筛选状态 + 各榜条数</summary>
        private JObject GetStatus()
        {
            // The counts come from the same lists that GetComponentData serializes.
            return new JObject
            {
                ["success"] = true,
                ["componentName"] = ComponentType,
                ["indexType"] = _settingViewModel.IndexType,
                ["dataMode"] = _settingViewModel.DataMode,
                ["inflowCount"] = _contentVM.InflowItems.Count,
                ["outflowCount"] = _contentVM.OutflowItems.Count
            };
        }

        /// <summary>set_top_n：等价于顶栏"指标切换"按钮（Top10/20/40）；
        /// 设置 → 持久化 → 刷新顶栏选中态 → 触发 LoadFlowDataAsync</summary>
        private JObject SetTopN(JObject p)
        {
            // A null parameter object or a missing key becomes empty and is rejected. The list
            // match is exact and case-sensitive, so "top20" fails.
            string topN = p?["topN"]?.ToString() ?? string.Empty;
            if (string.IsNullOrEmpty(topN) || !MoneyFlowCloudConstants.IndexItems.Contains(topN))
            {
                return new JObject { ["success"] = false, ["message"] = "topN 非法,须为 " + string.Join("/", MoneyFlowCloudConstants.IndexItems) };
            }

            // The setting is stored and persisted before the title bar and the reload see the new
            // value.
            _settingViewModel.IndexType = topN;
            SaveConfig();
            _titleBarVM.UpdateIndexTypeSelection(topN);
            // 切换指标后重拉数据
            _contentVM.LoadFlowDataAsync(topN);
            // LoadFlowDataAsync is not awaited, so success is returned while the lists may still
            // hold the old data.
            return new JObject { ["success"] = true, ["message"] = "已切换到 " + topN };
        }

        /// <summary>set_data_mode：等价于顶栏"数据类型"按钮（个股资金/板块资金）；
        /// 设置 → 持久化 → 刷新顶栏选中态 → 触发 LoadFlowDataAsync</summary>
        private JObject SetDataMode(JObject p)
        {
            // Same validation as SetTopN, checked against DataModeItems.
            string dataMode = p?["dataMode"]?.ToString() ?? string.Empty;
            if (string.IsNullOrEmpty(dataMode) || !MoneyFlowCloudConstants.DataModeItems.Contains(dataMode))
            {
                return new JObject { ["success"] = false, ["message"] = "dataMode 非法,须为 " + string.Join("/", MoneyFlowCloudConstants.DataModeItems) };
            }

            _settingViewModel.DataMode = dataMode;
            SaveConfig();
            _titleBarVM.UpdateDataModeSelection(dataMode);
            // 切换数据类型后重拉数据
            _contentVM.LoadFlowDataAsync(_settingViewModel.IndexType);
            // As with SetTopN, the reload is only started, not awaited, before this reply.
            return new JObject { ["success"] = true, ["message"] = "已切换到 " + dataMode };
        }

        /// <summary>标题栏 VM.IndexChanged：持久化用户选择、重拉数据</summary>
        private async void OnIndexChanged(string index)
        {
            // The value from the title bar is stored as given, without the list check that MCP
            // input gets.
            _settingViewModel.IndexType = index;
            SaveConfig();
            // Persisting happens before the reload starts, so the saved choice stands even if
            // loading fails.
            await _contentVM.LoadFlowDataAsync(index);
        }

        /// <summary>标题栏 VM.DataModeChanged：持久化用户选择、重拉数据</summary>
        private async void OnDataModeChanged(string dataMode)
        {
            _settingViewModel.DataMode = dataMode;
            SaveConfig();
            // Reloads with the stored Top-N, since only the data mode changed.
            await _contentVM.LoadFlowDataAsync(_settingViewModel.IndexType);
        }

        public override void Start()
        {
            // Handlers are attached here, not in the constructor, so title-bar changes made before
            // Start are not handled. Each Start needs a matching Stop, or the handlers run twice.
            _titleBarVM.IndexChanged += OnIndexChanged;
            _titleBarVM.DataModeChanged += OnDataModeChanged;
            _contentVM.Start();
        }

        public override void Stop()
        {
            // Removes the handlers that Start added. After Stop, title-bar changes no longer save
            // or reload, while MCP actions still do because they call the children directly.
            _titleBarVM.IndexChanged -= OnIndexChanged;
            _titleBarVM.DataModeChanged -= OnDataModeChanged;
            _contentVM?.Stop();
        }
    }
}
