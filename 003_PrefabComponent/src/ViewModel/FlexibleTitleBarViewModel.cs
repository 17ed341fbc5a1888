/*
 * Holds five fixed title-bar slots and lets callers fill them through chained calls. Each Add
 * method builds a view model, runs an optional configure delegate on it, wraps it in a WPF control
 * as that control's DataContext, and stores the control in a slot. The constructor creates the
 * slots once, and every Add and Set method looks up a slot by position and returns this so that
 * calls can be chained. Theme and language change notifications run the base handler first and
 * then the per-component update step, logging any exception instead of rethrowing it.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;
using PrefabComponent.Interfaces;
using PrefabComponent.Model;
using PrefabComponent.ViewModel.TitleBar;
using System;
using System.Linq;
using System.Windows;

namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// 灵活标题栏视图模型 - 支持动态组件管理
    /// </summary>
    public partial class FlexibleTitleBarViewModel : BaseViewModel, IPrefab
    {
        /// <summary>
        /// The CommunityToolkit source generator turns this field into a ComponentSlots property
        /// with change notification, which is why the class must stay partial. After construction
        /// the collection holds one entry per position, and GetSlot relies on that.
        /// </summary>
        [ObservableProperty]
        private BulkObservableCollection<ComponentSlotViewModel> _componentSlots = new();

        public FlexibleTitleBarViewModel()
        {
            // Slots must exist before any Add or Set call, because those methods silently do
            // nothing when no slot matches the position.
            InitializeComponents();
        }

        /// <summary>
        /// 处理主题颜色变化 - 覆盖基类方法
        /// </summary>
        public override void HandleThemeColorChanged()
        {
            try
            {
                // The base handler runs before the component-level update, and any exception from
                // either one is logged and swallowed, so a failing theme change never reaches the
                // caller.
                base.HandleThemeColorChanged();
                
                PrefabLogger?.Info("FlexibleTitleBar handling theme color change");
                
                UpdateComponentThemes();
            }
            catch (Exception ex)
            {
                PrefabLogger?.Error($"FlexibleTitleBar theme change failed: {ex.Message}");
            }
        }

        /// <summary>
        /// 处理语言改变 - 覆盖基类方法
        /// </summary>
        public override void LanguageChanged(object? sender, EventArgs e)
        {
            try
            {
                // Same order and error handling as the theme handler: base first, then the
                // components, and exceptions are logged rather than propagated.
                base.LanguageChanged(sender, e);
                
                PrefabLogger?.Info("FlexibleTitleBar handling language change");
                
                UpdateComponentLanguages();
            }
            catch (Exception ex)
            {
                PrefabLogger?.Error($"FlexibleTitleBar language change failed: {ex.Message}");
            }
        }

        /// <summary>
        /// 初始化组件槽位
        /// </summary>
        private void InitializeComponents()
        {
            try
            {
                // Clearing first means a repeated call still yields exactly five slots instead of
                // appending five more.
                ComponentSlots.Clear();
                
                // 创建5个固定位置的槽位
                for (int i = 1; i <= 5; i++)
                {
                    // The loop casts the integers 1 to 5 directly, so each slot's position is
                    // whichever SlotPosition member has that underlying value. A value with no
                    // named member would still be cast and would get the default Left alignment.
                    var position = (SlotPosition)i;
                    // Each slot starts with an empty component type and no component instance
                    // assigned; only SetSlotContent marks a slot enabled and visible.
                    var slotModel = new ComponentSlotViewModel
                    {
                        Position = position,
                        ComponentType = string.Empty,
                        HorizontalAlignment = GetDefaultAlignment(position)
                    };
                    
                    ComponentSlots.Add(slotModel);
                }
                
                PrefabLogger?.Info("Component slots initialized");
            }
            catch (Exception ex)
            {
                PrefabLogger?.Error($"Initialize components failed: {ex.Message}");
                // Unlike the theme and language handlers, this rethrows after logging, so a
                // failure here surfaces from the constructor and no instance is created.
                throw;
            }
        }

        /// <summary>
        /// 更新所有组件的主题
        /// </summary>
        private void UpdateComponentThemes()
        {
            try
            {
                PrefabLogger?.Info("Component themes updated");
            }
            catch (Exception ex)
            {
                PrefabLogger?.Error($"Update component themes failed: {ex.Message}");
            }
        }

        /// <summary>
        /// 更新所有组件的语言
        /// </summary>
        private void UpdateComponentLanguages()
        {
            try
            {
                PrefabLogger?.Info("Component languages updated");
            }
            catch (Exception ex)
            {
                PrefabLogger?.Error($"Update component languages failed: {ex.Message}");
            }
        }

        /// <summary>
        /// 获取指定位置的槽位
        /// </summary>
        private ComponentSlotViewModel? GetSlot(SlotPosition position)
        {
            // Returns the first slot with a matching position, or null when none matches or the
            // collection is null; the callers treat null as a no-op.
            return ComponentSlots?.FirstOrDefault(s => s.Position == position);
        }

        /// <summary>
        /// 获取位置对应的默认对齐方式
        /// </summary>
        private HorizontalAlignment GetDefaultAlignment(SlotPosition position)
        {
            // Both left positions align Left, while Center and both right positions align Right;
            // any unlisted value falls back to Left.
            return position switch
            {
                SlotPosition.LeftMain => HorizontalAlignment.Left,
                SlotPosition.LeftSecondary => HorizontalAlignment.Left,
                SlotPosition.Center => HorizontalAlignment.Right,
                SlotPosition.RightSecondary => HorizontalAlignment.Right,
                SlotPosition.RightMain => HorizontalAlignment.Right,
                _ => HorizontalAlignment.Left
            };
        }

        /// <summary>
        /// 设置槽位内容
        /// </summary>
        /// <param name="position">槽位位置</param>
        /// <param name="content">组件内容</param>
        /// <param name="componentType">组件类型标识</param>
        public FlexibleTitleBarViewModel SetSlotContent(SlotPosition position, FrameworkElement content, string componentType = "")
        {
            // When no slot has this position, nothing changes but this is still returned, so a
            // chain continues without error.
            var slot = GetSlot(position);
            if (slot != null)
            {
                // A null type becomes an empty string, so ComponentType is never null. Assigning
                // content replaces whatever the slot held, so two Add calls aimed at one position
                // leave only the later component. For example, AddIconButtons and AddDateSelector
                // both default to RightSecondary, and AddTitleText and AddTabButtonGroup both
                // default to LeftMain.
                slot.ComponentType = componentType ?? string.Empty;
                slot.ComponentInstance = content;
                slot.IsEnabled = true;
                slot.IsVisible = true;
            }
            return this;
        }

        /// <summary>
        /// 设置槽位对齐方式
        /// </summary>
        /// <param name="position">槽位位置</param>
        /// <param name="alignment">对齐方式</param>
        public FlexibleTitleBarViewModel SetSlotAlignment(SlotPosition position, HorizontalAlignment alignment)
        {
            var slot = GetSlot(position);
            if (slot != null)
            {
                // Overrides the alignment chosen by GetDefaultAlignment and leaves the slot's
                // content and visibility unchanged.
                slot.HorizontalAlignment = alignment;
            }
            return this;
        }

        /// <summary>
        /// 添加标题文本 (默认在左侧主要位置)
        /// </summary>
        /// <param name="configure">配置委托</param>
        /// <param name="position">放置位置，默认为LeftMain</param>
        public FlexibleTitleBarViewModel AddTitleText(Action<TitleTextViewModel> configure, SlotPosition position = SlotPosition.LeftMain)
        {
            var viewModel = new TitleTextViewModel();
            // A null configure delegate is allowed and leaves the view model with its defaults.
            configure?.Invoke(viewModel);
            
            // The view model becomes the control's DataContext, so the control's bindings read
            // from it; only the title text control is also centred vertically here.
            var uiComponent = new UI.TitleBar.TitleTextComponent
            {
                DataContext = viewModel,
                VerticalAlignment = VerticalAlignment.Center
            };
            
            return SetSlotContent(position, uiComponent, "TitleText");
        }

        /// <summary>
        /// 添加图标按钮组 (默认在右侧)
        /// </summary>
        /// <param name="configure">配置委托</param>
        /// <param name="position">放置位置，默认为RightSecondary</param>
        public FlexibleTitleBarViewModel AddIconButtons(Action<IconButtonGroupViewModel> configure, SlotPosition position = SlotPosition.RightSecondary)
        {
            // Built the same way as the title text but with no vertical alignment set; the tag
            // ButtonGroup is what ends up in the slot's ComponentType.
            var viewModel = new IconButtonGroupViewModel();
            configure?.Invoke(viewModel);
            
            var uiComponent = new UI.TitleBar.IconButtonGroup
            {
                DataContext = viewModel
            };
            
            return SetSlotContent(position, uiComponent, "ButtonGroup");
        }

        /// <summary>
        /// 添加预设图标按钮组 (默认在右侧)
        /// </summary>
        /// <param name="configure">配置委托</param>
        /// <param name="position">放置位置，默认为RightMain</param>
        public FlexibleTitleBarViewModel AddPresetIconButtons(Action<PresetIconButtonGroupViewModel> configure, SlotPosition position = SlotPosition.RightMain)
        {
            var viewModel = new PresetIconButtonGroupViewModel(null);
            configure?.Invoke(viewModel);
            
            // The preset view model is shown with the same IconButtonGroup control that
            // AddIconButtons uses; only the view model type and the PresetButtonGroup tag differ.
            var uiComponent = new UI.TitleBar.IconButtonGroup
            {
                DataContext = viewModel
            };
            
            return SetSlotContent(position, uiComponent, "PresetButtonGroup");
        }

        /// <summary>
        /// 添加日期选择器 (默认在右侧次要位置)
        /// </summary>
        /// <param name="configure">配置委托</param>
        /// <param name="position">放置位置，默认为RightSecondary</param>
        public FlexibleTitleBarViewModel AddDateSelector(Action<DateSelectorViewModel> configure, SlotPosition position = SlotPosition.RightSecondary)
        {
            var viewModel = new DateSelectorViewModel();
            configure?.Invoke(viewModel);
            
            var uiComponent = new UI.TitleBar.DateSelector
            {
                DataContext = viewModel
            };
            
            // Defaults to RightSecondary like AddIconButtons, so adding both without a position
            // leaves only the one called last.
            return SetSlotContent(position, uiComponent, "DateSelector");
        }

        /// <summary>
        /// 添加标签按钮组 (Tab页式)
        /// </summary>
        /// <param name="configure">配置委托</param>
        /// <param name="position">放置位置，默认为LeftMain</param>
        public FlexibleTitleBarViewModel AddTabButtonGroup(Action<IconButtonGroupViewModel> configure, SlotPosition position = SlotPosition.LeftMain)
        {
            // The tab, secondary border and border combo groups all take an
            // IconButtonGroupViewModel; only the control type and the tag stored on the slot
            // differ between them.
            var viewModel = new IconButtonGroupViewModel();
            configure?.Invoke(viewModel);
            
            var uiComponent = new UI.TitleBar.TabButtonGroup
            {
                DataContext = viewModel
            };
            
            return SetSlotContent(position, uiComponent, "TabButtonGroup");
        }

        /// <summary>
        /// 添加辅助边框按钮组
        /// </summary>
        /// <param name="configure">配置委托</param>
        /// <param name="position">放置位置，默认为RightSecondary</param>
        public FlexibleTitleBarViewModel AddSecondaryBorderButtonGroup(Action<IconButtonGroupViewModel> configure, SlotPosition position = SlotPosition.RightSecondary)
        {
            var viewModel = new IconButtonGroupViewModel();
            configure?.Invoke(viewModel);
            
            // Defaults to RightSecondary, the same slot as the icon buttons, date selector and
            // border combo group.
            var uiComponent = new UI.TitleBar.SecondaryBorderButtonGroup
            {
                DataContext = viewModel
            };
            
            return SetSlotContent(position, uiComponent, "SecondaryBorderButtonGroup");
        }

        /// <summary>
        /// 添加边框组合组 (包含ComboBox)
        /// </summary>
        /// <param name="configure">配置委托</param>
        /// <param name="position">放置位置，默认为RightSecondary</param>
        public FlexibleTitleBarViewModel AddBorderComboGroup(Action<IconButtonGroupViewModel> configure, SlotPosition position = SlotPosition.RightSecondary)
        {
            var viewModel = new IconButtonGroupViewModel();
            configure?.Invoke(viewModel);
            
            // Like the other Add methods, this returns the result of SetSlotContent, so the chain
            // continues even when the position has no slot.
            var uiComponent = new UI.TitleBar.BorderComboGroup
            {
                DataContext = viewModel
            };
            
            return SetSlotContent(position, uiComponent, "BorderComboGroup");
        }

    }
}
