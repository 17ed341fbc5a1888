/*
 * View model for a button group that wraps a ButtonGroupModel, passes its layout settings
 * (direction, spacing, uniform size, tooltips, style name) straight through to that model, and
 * manages the model's Items list by key. Each keyed operation goes through FindByKey, which
 * matches on Tag and returns the first hit. An unknown key is ignored. Clicks come in through
 * HandleButtonClick and go out on the ButtonClicked event.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;
using PrefabComponent.Model.TitleBar;
using PrefabComponent.Interfaces.TitleBar;
using System;
using System.Collections.Generic;

namespace PrefabComponent.ViewModel.TitleBar
{
    /// <summary>
    /// 图标按钮组ViewModel
    /// </summary>
    public partial class IconButtonGroupViewModel : BaseViewModel,IButtonGroup
    {
        /// <summary>
        /// The ObservableProperty attribute generates the Model property from this field. The
        /// pass-through properties read Model on each access, so assigning a new Model changes what
        /// they return.
        /// </summary>
        [ObservableProperty]
        ButtonGroupModel model = new();

        /// <summary>
        /// 按钮点击事件
        /// </summary>
        public event Action<ButtonItemModel> ButtonClicked;
        
        /// <summary>
        /// 是否横向布局
        /// </summary>
        public bool IsHorizontal 
        { 
            get => Model.IsHorizontal; 
            set => Model.IsHorizontal = value; 
        }

        /// <summary>
        /// 按钮间距
        /// </summary>
        public double Spacing 
        { 
            get => Model.Spacing; 
            set => Model.Spacing = value; 
        }

        /// <summary>
        /// 是否统一按钮大小
        /// </summary>
        public bool UniformSize 
        { 
            get => Model.UniformSize; 
            set => Model.UniformSize = value; 
        }

        /// <summary>
        /// 是否显示工具提示
        /// </summary>
        public bool ShowTooltips 
        { 
            get => Model.ShowTooltips; 
            set => Model.ShowTooltips = value; 
        }

        /// <summary>
        /// 组样式类型
        /// </summary>
        public string GroupStyle 
        { 
            get => Model.GroupStyle; 
            set => Model.GroupStyle = value; 
        }


        /// <summary>
        /// Tag is set to the key, which is what FindByKey compares, so this key finds the button.
        /// Duplicate keys are allowed, but key-based calls then reach only the first one added.
        /// </summary>
        public void AddButton(string key, string text, string iconKey = "",string tooltip = "", bool isEnabled = true)
        {
            Model.Items.Add(new ButtonItemModel
            {
                Key = key,
                Text = text,
                IconKey = iconKey,
                Tooltip = tooltip,
                IsEnabled = isEnabled,
                IsVisible = true,
                Tag = key
            });
        }

        public void RemoveButton(string key)
        {
            // With no match nothing is removed; with duplicate keys only the first match is
            // removed.
            var button = FindByKey(key);
            if (button != null)
            {
                Model.Items.Remove(button);
            }
        }

        public void Clear()
        {
            Model.Items.Clear();
        }

        public void SetButtonEnabled(string key, bool enabled)
        {
            var button = FindByKey(key);
            if (button != null)
            {
                button.IsEnabled = enabled;
            }
        }

        public void SetButtonVisible(string key, bool visible)
        {
            var button = FindByKey(key);
            if (button != null)
            {
                button.IsVisible = visible;
            }
        }

        public void HandleButtonClick(ButtonItemModel key)
        {
            try
            {
                // With no subscribers nothing happens. If a handler throws, the exception is
                // swallowed, and handlers later in the invocation list do not run for that click.
                ButtonClicked?.Invoke(key);
            }
            catch
            {
                // 忽略点击处理中的异常
            }
        }

        /// <summary>
        /// 设置选中按钮（用于分离式按钮组）
        /// </summary>
        /// <param name="key">按钮键</param>
        public void SetSelectedButton(object key)
        {
            // 先清除所有按钮的选中状态
            foreach (var button in Model.Items)
            {
                // Clearing first means an unknown key leaves no button selected.
                button.IsSelected = false;
            }
            
            // 设置指定按钮为选中状态
            var targetButton = FindByKey(key);
            if (targetButton != null)
            {
                targetButton.IsSelected = true;
            }
        }

        public ButtonItemModel FindByKey(object key)
        {
            foreach (var button in Model.Items)
            {
                // The static Equals compares by value, so AddButton("save", ...) is later found by
                // FindByKey("save"). A null key matches a button whose Tag is null.
                if (Equals(button.Tag, key)) return button;
            }
            return null;
        }
    }
}
