/*
 * Builds the title bar's view model: title text in the left main slot, an index-type dropdown in
 * the left secondary slot, a tips button preset in the right secondary slot and an icon button
 * group in the right main slot. The constructor runs all setup once and seeds the dropdown with
 * the settings view model's IndexType. A user's pick in the dropdown flows through
 * OnComboxItemSelected to the IndexChanged event. UpdateIndexTypeSelection pushes an outside
 * change back into the dropdown. The dropdown and icon-button helpers catch and log their own
 * exceptions, so a failure in one does not stop the other.
 */
using PrefabComponent.Base;
using PrefabComponent.Model;
using PrefabComponent.Plugin.Interface;
using PrefabComponent.UI.TitleBar;
using PrefabComponent.ViewModel;
using PrefabComponent.ViewModel.TitleBar;
using System;
using System.Windows;

namespace PrefabComponent
{
    public class AigcBlockCloudTitleBarViewModel : BaseViewModel
    {
        private FlexibleTitleBarViewModel _titleBarViewModel = new();
        /// <summary>
        /// Stays null if dropdown setup throws before it is assigned; UpdateIndexTypeSelection then
        /// does nothing through the null-conditional call.
        /// </summary>
        private ComboxGroupViewModel _comboxViewModel;

        /// <summary>
        /// 系统菜单创建器
        /// </summary>
        protected IFrameMenuCreator SystemMenu { get; set; }

        /// <summary>
        /// 自定义标题栏ViewModel
        /// </summary>
        public FlexibleTitleBarViewModel TitleBarViewModel
        {
            get => _titleBarViewModel;
            private set => SetProperty(ref _titleBarViewModel, value);
        }

        /// <summary>
        /// 索引类型变更事件
        /// </summary>
        public event Action<string> IndexChanged;

        /// <summary>
        /// settingViewModel must not be null because IndexType is read from it directly;
        /// frameMenuCreator may be null, in which case no settings button is added.
        /// </summary>
        public AigcBlockCloudTitleBarViewModel(AigcBlockCloudSettingViewModel settingViewModel, IFrameMenuCreator frameMenuCreator)
        {
            SystemMenu = frameMenuCreator;
            // SystemMenu has to be assigned first, because SetupIconButtons reads it while the
            // title bar is being built.
            InitializeTitleBar(settingViewModel.IndexType);
        }

        /// <summary>
        /// 初始化标题栏配置
        /// </summary>
        private void InitializeTitleBar(string indexType)
        {
            try
            {
                PrefabLogger?.Debug("Initializing FlexibleTitleBar configuration");

                // 左侧区域配置
                // 左主插槽：标题
                TitleBarViewModel.AddTitleText(vm =>
                {
                    vm.Model.Text = "涨停板块云";
                }, SlotPosition.LeftMain);

                // 左次插槽：索引类型选择
                SetupDropdownCombox(indexType);

                // 右侧区域配置
                // 右次插槽：预设功能按钮组
                SetupIconButtons();

                // 整体右对齐, 当设置为横向拉伸时，右侧按钮就会因为无成员而失去右对齐的效果
                TitleBarViewModel.SetSlotAlignment(SlotPosition.RightMain, HorizontalAlignment.Right);

                PrefabLogger?.Info("FlexibleTitleBar initialized successfully");
            }
            catch (Exception ex)
            {
                PrefabLogger?.Error($"Error initializing FlexibleTitleBar: {ex.Message}");
            }
        }

        /// <summary>
        /// 设置下拉组合框
        /// </summary>
        private void SetupDropdownCombox(string indexType)
        {
            try
            {
                var comboxGroup = new ComboxGroup();

                // 创建ComboxGroupViewModel
                _comboxViewModel = new ComboxGroupViewModel();

                // 添加Combox选项
                _comboxViewModel.AddComboxItems("IndexSelector", AigcBlockCloudConstants.IndexItems);

                // 选中 IndexType
                _comboxViewModel.SetComboxSelected("IndexSelector", indexType);

                // 注册Combox选中事件
                _comboxViewModel.ComboxItemSelected += OnComboxItemSelected;

                // 设置DataContext和插槽内容
                comboxGroup.DataContext = _comboxViewModel;

                // 添加到左次插槽
                TitleBarViewModel.SetSlotContent(SlotPosition.LeftSecondary, comboxGroup, "");

                PrefabLogger?.Debug("Dropdown ComboxGroup setup completed");
            }
            catch (Exception ex)
            {
                PrefabLogger?.Error($"Error setting up dropdown ComboxGroup: {ex.Message}");
            }
        }

        /// <summary>
        /// Keeps the dropdown in step when the index type changes elsewhere; the info line is
        /// logged even when the dropdown was never created.
        /// </summary>
        public void UpdateIndexTypeSelection(string indexType)
        {
            try
            {
                // 直接调用ViewModel方法
                _comboxViewModel?.SetComboxSelected("IndexSelector", indexType);

                PrefabLogger?.Info($"TitleBar index type selection updated to: {indexType}");
            }
            catch (Exception ex)
            {
                PrefabLogger?.Error($"Error updating index type selection: {ex.Message}");
            }

        }

        /// <summary>
        /// 设置图标按钮组
        /// </summary>
        private void SetupIconButtons()
        {
            try
            {   
                // 右次图标区域：预设功能按钮组
                TitleBarViewModel.AddPresetIconButtons(preset =>
                {
                    preset.ShowTipsButton("BlockCloud_Tips");
                }, SlotPosition.RightSecondary);

                // 设置按钮
                var iconButtonGroup = new PrefabComponent.UI.TitleBar.IconButtonGroup();
                // Receives SystemMenu even when it is null; only the settings button depends on
                // the null check below.
                var presetIconButtons = new PresetIconButtonGroupViewModel(SystemMenu);

                // 如果有系统菜单，添加设置按钮
                if (SystemMenu != null)
                {
                    presetIconButtons.ShowSettingsButton();
                }

                iconButtonGroup.DataContext = presetIconButtons;

                // 右主插槽：预设图标按钮
                TitleBarViewModel.SetSlotContent(SlotPosition.RightMain, iconButtonGroup,
                    "");

                PrefabLogger?.Debug("Preset icon buttons setup completed");
            }
            catch (Exception ex)
            {
                PrefabLogger?.Error($"Error setting up icon buttons: {ex.Message}");
            }
        }

        /// <summary>
        /// Only the "IndexSelector" key, the one used when the items were added, is forwarded.
        /// Events for other keys are ignored. Exceptions thrown by IndexChanged subscribers are
        /// caught and logged here instead of reaching the dropdown.
        /// </summary>
        private void OnComboxItemSelected(string key, string item)
        {
            try
            {
                if (key == "IndexSelector")
                {
                    PrefabLogger?.Info($"Index type changed to: {item}");

                    IndexChanged?.Invoke(item);
                }
            }
            catch (Exception ex)
            {
                PrefabLogger?.Error($"Error handling combox item selection: {ex.Message}");
            }
        }
    }
}
