using System;
using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;
using PrefabComponent.Model;
using PrefabComponent.Plugin.Interface;
using PrefabComponent.UI.TitleBar;
using PrefabComponent.ViewModel;
using PrefabComponent.ViewModel.TitleBar;
using System.Windows;

namespace PrefabComponent
{
    /// <summary>
    /// 资金流向云预制组件 - 标题栏 ViewModel
    ///
    /// 职责：
    /// - 管理标题栏的展示内容（标题文本、下拉框、图标按钮）
    /// - 处理标题栏交互事件（下拉框选择）
    /// - 将交互事件转发给主 ViewModel 处理业务逻辑
    ///
    /// 继承自 BaseViewModel
    ///
    /// 交互方式：
    /// - 标题栏 → 主 ViewModel（单向数据流）
    ///   * 下拉框选择 → 通过事件通知主 ViewModel（IndexChanged/DataModeChanged）
    /// - 主 ViewModel → 标题栏（被动接收）
    ///   * 标题栏仅作为展示层，不主动获取数据
    /// </summary>
    public class MoneyFlowCloudTitleBarViewModel : BaseViewModel
    {
        #region 字段和属性

        /// <summary>
        /// 标题栏的核心 FlexibleTitleBarViewModel 实例
        ///
        /// 使用方式：
        /// 1. 构造函数中创建实例
        /// 2. 通过 AddTitleText 添加标题文本
        /// 3. 通过 SetSlotContent 添加下拉框
        /// 4. 通过 AddPresetIconButtons 添加图标按钮
        ///
        /// 数据绑定：
        /// - MoneyFlowCloudTitleBarView 将内部标题栏的 DataContext 设置为此对象
        /// - FlexibleTitleBar 会自动绑定此对象的槽位
        /// </summary>
        private readonly FlexibleTitleBarViewModel _titleBar = new FlexibleTitleBarViewModel();

        /// <summary>
        /// 左侧槽位的下拉框组 ViewModel
        ///
        /// 包含两个下拉框：
        /// - 数据模式选择器
        /// - 指数类型选择器
        /// </summary>
        private ComboxGroupViewModel _combox;

        /// <summary>
        /// 系统菜单创建器，用于创建设置弹出窗口
        ///
        /// 由 MoneyFlowCloudViewModel 传入
        /// 保护属性，供派生类访问
        /// </summary>
        protected IFrameMenuCreator SystemMenu { get; set; }

        /// <summary>
        /// 获取标题栏核心 ViewModel 的公开访问属性
        /// </summary>
        public FlexibleTitleBarViewModel TitleBarViewModel => _titleBar;

        #endregion

        #region 事件

        /// <summary>
        /// 指数类型变化事件
        ///
        /// 触发时机：
        /// - 用户选择不同的指数类型
        ///
        /// 事件参数：选中的指数类型字符串
        ///
        /// 订阅用法：
        /// titleBarViewModel.IndexChanged += (indexType) => { ... }
        /// </summary>
        public event Action<string> IndexChanged;

        /// <summary>
        /// 数据模式变化事件
        ///
        /// 触发时机：
        /// - 用户选择不同的数据模式
        ///
        /// 事件参数：选中的数据模式字符串
        ///
        /// 订阅用法：
        /// titleBarViewModel.DataModeChanged += (dataMode) => { ... }
        /// </summary>
        public event Action<string> DataModeChanged;

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数 - 初始化标题栏
        ///
        /// 参数设计考虑：
        /// 需要传入系统菜单，用于创建右侧的设置图标按钮
        ///
        /// 设计方式：
        /// - setting: MoneyFlowCloudSettingViewModel
        ///   提供默认值（指数、数据模式），初始化标题栏下拉框的默认选中状态
        /// - frameMenu: IFrameMenuCreator
        ///   用于创建设置弹出窗口（右侧图标按钮的点击事件会使用此系统菜单）
        /// </summary>
        /// <param name="setting">预制组件设置 ViewModel（用于初始化标题栏配置的默认值）</param>
        /// <param name="frameMenu">系统菜单创建器（用于创建设置图标按钮）</param>
        public MoneyFlowCloudTitleBarViewModel(MoneyFlowCloudSettingViewModel setting, IFrameMenuCreator frameMenu)
        {
            // 保存系统菜单引用，用于右侧的图标按钮
            SystemMenu = frameMenu;
            // 初始化标题栏UI（标题文本、下拉框、图标按钮），初始化下拉框的默认选中状态
            InitializeTitleBar(setting.IndexType,
                                 setting.DataMode);
        }

        #endregion

        #region 标题栏初始化

        /// <summary>
        /// 初始化标题栏
        ///
        /// 职责：
        /// 1. 添加靠左侧的标题文本（"资金流向云"）
        /// 2. 添加左侧的下拉框
        /// 3. 添加右侧的提示和设置图标按钮
        /// 4. 设置右侧主槽位靠右对齐
        /// </summary>
        /// <param name="indexType">初始化指数选择状态</param>
        /// <param name="dataMode">初始化数据模式选择状态</param>
        private void InitializeTitleBar(string indexType, string dataMode)
        {
            // Each step has its own try block, so a failure in one step is logged there and the
            // remaining steps still run.
            try
            {
                // 步骤1：添加靠左侧的标题文本
                _titleBar.AddTitleText(vm =>
                {
                    // 设置标题文本为预制组件名称
                    vm.Model.Text = "资金流向云";
                }, SlotPosition.LeftMain);

                // 步骤2：添加下拉框到左侧
                SetupDropdownCombox(indexType, dataMode);

                // 步骤3: 添加图标按钮
                SetupIconButtons();

                // 步骤4: 设置右侧槽位居右
                _titleBar.SetSlotAlignment(SlotPosition.RightMain, System.Windows.HorizontalAlignment.Right);
            }
            catch (Exception ex)
            {
                // This only catches the title text and slot alignment steps; the dropdown and
                // button steps log their own errors and never rethrow.
                PrefabLogger?.Error("MoneyFlowCloud TitleBar init: " + ex.Message);
            }
        }

        /// <summary>
        /// 设置左侧槽位的下拉框（先创建下拉框、再设置槽位）
        ///
        /// 下拉框包括：
        /// 1. MoneyFlowCloud_DataModeKey - 数据模式下拉框
        /// 2. MoneyFlowCloud_TopNKey - 指数类型下拉框
        /// </summary>
        private void SetupDropdownCombox(string indexType, string dataMode)
        {
            // If this throws before _combox is assigned, _combox stays null and the later
            // Update*Selection calls do nothing.
            try
            {
                // 创建左侧下拉框
                var combox = new ComboxGroup();
                
                // (1). 创建统一下拉框数据模型
                _combox = new ComboxGroupViewModel();

                // (2). 添加数据模式下拉框项
                foreach (var item in MoneyFlowCloudConstants.DataModeItems)
                {
                    // An item is preselected only on an exact, case-sensitive match with the
                    // setting value; if nothing matches, no item in that group starts selected.
                    _combox.AddComboxItem("MoneyFlowCloud_DataModeKey",
                                          item, false, item == dataMode);
                }

                // (3) 添加指数类型下拉框项
                foreach (var item in MoneyFlowCloudConstants.IndexItems)
                {
                    // This key must match the one tested in OnComboxItemSelected and
                    // UpdateIndexTypeSelection, or index changes are neither forwarded nor
                    // reflected.
                    _combox.AddComboxItem("MoneyFlowCloud_TopNKey",
                                          item, false, item == indexType);
                }

                // 监听下拉框选择事件
                _combox.ComboxItemSelected += OnComboxItemSelected;

                // (4). 将Combox视图与数据模型绑定
                combox.DataContext = _combox;

                // 设置左侧槽位为 combox
                _titleBar.SetSlotContent(SlotPosition.LeftSecondary, combox);
            }
            catch (Exception ex)
            {
                PrefabLogger?.Error("MoneyFlowCloud SetupDropdownCombox: " + ex.Message);
            }
        }

        /// <summary>
        /// 设置右侧槽位
        /// </summary>
        private void SetupIconButtons()
        {
            try
            {
                // 右侧Secondary插槽 - 使用预设图标按钮组（显示提示按钮）
                _titleBar.AddPresetIconButtons(preset =>
                {
                    // The tips button gets the "MoneyFlowCloud_Tips" key and no further argument.
                    preset.ShowTipsButton("MoneyFlowCloud_Tips", null);
                }, SlotPosition.RightSecondary);

                // 右侧Main插槽 - 使用预设图标按钮组（显示设置按钮）
                var group = new IconButtonGroup();
                // The preset is built even when SystemMenu is null, so the RightMain slot always
                // holds a button group, which may be empty.
                var preset = new PresetIconButtonGroupViewModel(SystemMenu);
                // 显示设置按钮（根据是否有系统菜单决定是否显示）
                if (SystemMenu != null)
                {
                    // The settings button is added only when a system menu exists, because the
                    // settings popup is created through that menu.
                    preset.ShowSettingsButton(null, false);
                }
                group.DataContext = preset;
                // This fills RightMain before InitializeTitleBar aligns that slot to the right.
                _titleBar.SetSlotContent(SlotPosition.RightMain, group);
            }
            catch (Exception ex)
            {
                PrefabLogger?.Error(("MoneyFlowCloud SetupIconButtons: " + ex.Message));
            }
        }

        /// <summary>
        /// 下拉框选择事件处理
        ///
        /// 处理流程：
        /// 1. 用户触发下拉框选择变化
        /// 2. 根据下拉框键名判断是指数变化还是数据模式变化
        /// 3. 触发相应的事件通知主 ViewModel
        ///
        /// </summary>
        /// <param name="key">下拉框键名</param>
        /// <param name="item">选中的选项文本</param>
        private void OnComboxItemSelected(string key, string item)
        {
            // Keys other than these two are ignored, so a new dropdown needs its own branch here.
            if (key == "MoneyFlowCloud_TopNKey")
            {
                // The raw item text is forwarded, and nothing checks whether it differs from the
                // current value, so repeated selections raise the event again.
                IndexChanged?.Invoke(item);
            }
            else if (key == "MoneyFlowCloud_DataModeKey")
            {
                // Subscribers are attached only after construction, so initial preselection raises
                // no event that reaches the main view model.
                DataModeChanged?.Invoke(item);
            }
        }

        /// <summary>
        /// 更新指数类型下拉框的选中状态
        ///
        /// 调用时机：主 ViewModel（MoneyFlowCloudViewModel）中指数类型
        ///          设置属性发生变化时，同步更新标题栏中对应下拉框的选中显示状态
        ///
        /// 注：避免状态不一致问题（如主ViewModel和标题栏显示的不同）
        /// </summary>
        public void UpdateIndexTypeSelection(string indexType)
        {
            // 更新指数类型的选中状态
            _combox?.SetComboxSelected("MoneyFlowCloud_TopNKey", indexType);
        }

        /// <summary>
        /// 更新数据模式下拉框的选中状态
        ///
        /// 调用时机：当主 ViewModel 的数据模式发生变化时
        ///
        /// </summary>
        /// <param name="dataMode">新的数据模式</param>
        public void UpdateDataModeSelection(string dataMode)
        {
            // 更新 data 的选中状态
            _combox?.SetComboxSelected("MoneyFlowCloud_DataModeKey", dataMode);
        }

        #endregion
    }
}
