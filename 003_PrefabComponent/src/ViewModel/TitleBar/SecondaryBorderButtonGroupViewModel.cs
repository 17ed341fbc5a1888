using PrefabComponent.Model.TitleBar;
using System;
using System.Collections.Generic;

namespace PrefabComponent.ViewModel.TitleBar
{
    /// <summary>
    /// 次级按钮组ViewModel
    /// 继承自IconButtonGroupViewModel，并配置为次级样式
    /// </summary>
    public class SecondaryBorderButtonGroupViewModel : IconButtonGroupViewModel
    {
        private readonly List<(string key, Action handler)> _clickHandlers = new List<(string key, Action handler)>();
        private bool _clickDispatchAttached;
        /// <summary>
        /// 构造函数，初始化为次级样式
        /// </summary>
        public SecondaryBorderButtonGroupViewModel()
        {
            // 配置为次级样式
            ConfigureSecondaryBorderStyle();
        }

        /// <summary>
        /// 带参数的构造函数，添加单个按钮
        /// </summary>
        /// <param name="key">按钮键</param>
        /// <param name="text">按钮文本</param>
        /// <param name="tooltip">工具提示</param>
        /// <param name="clickHandler">点击事件处理</param>
        public SecondaryBorderButtonGroupViewModel(string key, string text, string tooltip = "", Action clickHandler = null)
        {
            // 配置为次级样式
            ConfigureSecondaryBorderStyle();
            // 添加单个按钮
            AddSingleButton(key, text, tooltip, clickHandler);
        }

        /// <summary>
        /// 带按钮组构造函数，重载构造函数，构造直接以按钮组的格式输入
        /// </summary>
        /// <param name="buttons">按钮组数据：(key, text, tooltip, clickHandler)</param>
        public SecondaryBorderButtonGroupViewModel(List<(string key, string text, string tooltip, Action clickHandler)> buttons)
        {
            // 配置为次级样式
            ConfigureSecondaryBorderStyle();
            // 添加按钮组
            AddButtonGroup(buttons);
        }
        /// <summary>
        /// 配置次级样式
        /// </summary>
        private void ConfigureSecondaryBorderStyle()
        {
            // 设置为横向布局
            IsHorizontal = true;

            // 设置按钮间距
            Spacing = 8;

            // 启用统一按钮尺寸
            UniformSize = true;

            // 启用工具提示
            ShowTooltips = true;

            // 设置组样式类型
            GroupStyle = "SecondaryBorderButtonGroup";
        }

        /// <summary>
        /// 注册按钮点击处理
        /// </summary>
        private void AddClickHandler(string key, Action clickHandler)
        {
            if (!_clickDispatchAttached)
            {
                ButtonClicked += (itemModel) =>
                {
                    foreach (var (k, h) in _clickHandlers.ToArray())
                    {
                        if (itemModel.Key == k)
                        {
                            h.Invoke();
                        }
                    }
                };
                _clickDispatchAttached = true;
            }
            _clickHandlers.Add((key, clickHandler));
        }

        /// <summary>
        /// 添加单个按钮
        /// </summary>
        /// <param name="key">按钮键</param>
        /// <param name="text">按钮文本</param>
        /// <param name="tooltip">工具提示</param>
        /// <param name="clickHandler">点击事件处理</param>
        public SecondaryBorderButtonGroupViewModel AddSingleButton(string key, string text, string tooltip = "", Action clickHandler = null)
        {
            // This replaces the items and the click handlers registered by this method or
            // AddButtonGroup.
            Clear(); // 清空现有按钮
            _clickHandlers.Clear();

            // 使用基类方法添加按钮
            AddButton(key, text, "", tooltip, true);

            // 绑定点击事件
            if (clickHandler != null)
            {
                // Every button raises the same event, so each handler checks the clicked item's
                // Key and runs only for its own button.
                AddClickHandler(key, clickHandler);
            }

            return this;
        }



        /// <summary>
        /// 更新指定按钮的文本和工具提示
        /// </summary>
        /// <param name="key">按钮键</param>
        /// <param name="text">按钮文本</param>
        /// <param name="tooltip">工具提示</param>
        public SecondaryBorderButtonGroupViewModel UpdateSingleButton(string key, string text, string tooltip = "")
        {
            // 获取按钮并更新属性
            var button = FindByKey(key);
            // Within this class, a string argument binds to the private ordinal FindByKey, which
            // matches Key rather than Tag. Because AddButton sets both to the same value, the two
            // lookups agree for these buttons.
            if (button != null)
            {
                button.Text = text;
                button.Tooltip = tooltip;
            }
            return this;
        }

        /// <summary>
        /// 根据键查找按钮
        /// </summary>
        /// <param name="key">按钮键</param>
        private ButtonItemModel FindByKey(string key)
        {
            // This is an exact, case-sensitive, ordinal comparison on Key. It returns the first
            // match, so with duplicate keys only the earliest button is updated.
            foreach (var button in Model.Items)
            {
                if (string.Equals(button.Key, key, StringComparison.Ordinal))
                    return button;
            }
            return null;
        }

        /// <summary>
        /// 添加按钮组
        /// </summary>
        /// <param name="buttons">按钮列表：(key, text, tooltip, clickHandler)</param>
        public SecondaryBorderButtonGroupViewModel AddButtonGroup(List<(string key, string text, string tooltip, Action clickHandler)> buttons)
        {
            // The list is cleared before the loop, so the group ends up holding exactly these
            // buttons in list order. A null list throws here, after the items are already cleared.
            Clear(); // 清空现有按钮
            _clickHandlers.Clear();

            foreach (var (key, text, tooltip, clickHandler) in buttons)
            {
                // 使用基类方法添加按钮
                AddButton(key, text, "", tooltip, true);

                // 为每个按钮绑定点击事件
                if (clickHandler != null)
                {
                    // Duplicate keys make one click run every handler registered for that key.
                    AddClickHandler(key, clickHandler);
                }
            }

            return this;
        }

        /// <summary>
        /// 添加按钮到组
        /// </summary>
        /// <param name="key">按钮键</param>
        /// <param name="text">按钮文本</param>
        /// <param name="tooltip">工具提示</param>
        /// <param name="clickHandler">点击事件处理</param>
        public SecondaryBorderButtonGroupViewModel AddButtonToGroup(string key, string text, string tooltip = "", Action clickHandler = null)
        {
            // 使用基类方法添加按钮
            AddButton(key, text, "", tooltip, true);

            // 绑定点击事件
            if (clickHandler != null)
            {
                // Unlike AddSingleButton and AddButtonGroup, this appends to the existing buttons
                // without clearing them.
                AddClickHandler(key, clickHandler);
            }

            return this;
        }

        /// <summary>
        /// 从组中移除按钮
        /// </summary>
        /// <param name="key">按钮键</param>
        public SecondaryBorderButtonGroupViewModel RemoveButtonFromGroup(string key)
        {
            // The base RemoveButton matches by Tag, which AddButton sets equal to Key. Any click
            // handler for the removed key stays subscribed.
            RemoveButton(key);
            return this;
        }

        /// <summary>
        /// 设置按钮间距
        /// </summary>
        /// <param name="spacing">间距值</param>
        public SecondaryBorderButtonGroupViewModel SetSpacing(double spacing)
        {
            // No range check is made here. Whatever value is passed goes straight into the model.
            Spacing = spacing;
            return this;
        }

        /// <summary>
        /// 设置统一按钮大小
        /// </summary>
        /// <param name="uniform">是否统一尺寸</param>
        public SecondaryBorderButtonGroupViewModel SetUniformSize(bool uniform)
        {
            UniformSize = uniform;
            return this;
        }

        /// <summary>
        /// 设置横向布局
        /// </summary>
        public SecondaryBorderButtonGroupViewModel UseHorizontalLayout()
        {
            IsHorizontal = true;
            return this;
        }

        /// <summary>
        /// 设置纵向布局
        /// </summary>
        public SecondaryBorderButtonGroupViewModel UseVerticalLayout()
        {
            IsHorizontal = false;
            return this;
        }

        /// <summary>
        /// 获取是否为单个按钮样式
        /// </summary>
        public bool IsSingleButtonStyle => Model.Items.Count == 1;

        /// <summary>
        /// 获取是否为按钮组样式
        /// </summary>
        public bool IsButtonGroupStyle => Model.Items.Count > 1;

        /// <summary>
        /// 获取按钮数量
        /// </summary>
        public int GetButtonCount => Model.Items.Count;

        /// <summary>
        /// 获取所有按钮键
        /// </summary>
        /// <returns>按钮键列表</returns>
        public List<string> GetAllButtonKeys()
        {
            // The keys come back in item order, including duplicates and nulls. The result is a
            // new list, so changing it does not change the group.
            var keys = new List<string>();
            foreach (var button in Model.Items)
            {
                keys.Add(button.Key);
            }
            return keys;
        }
    }
}
