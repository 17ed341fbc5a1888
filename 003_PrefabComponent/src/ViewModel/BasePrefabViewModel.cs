/*
 * Describes a multi-select menu change by comparing a selected count with a total count, and picks
 * a legend item's WPF template. With a total of zero, the selection is never all or partial, and
 * counts only as none when the selected count is also zero. The template selector reads only the
 * legend item's type.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;

namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// 菜单选项选择事件参数
    /// </summary>
    public class OptionSelectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// 选中的菜单选项
        /// </summary>
        public List<PopupOptionItemViewModel> SelectedItems { get; set; }
        
        /// <summary>
        /// 选中选项的Tag
        /// </summary>
        public List<object> SelectedTags { get; set; }
        
        /// <summary>
        /// 选中的数量
        /// </summary>
        public int SelectedCount { get; set; }
        
        /// <summary>
        /// 总数量
        /// </summary>
        public int TotalCount { get; set; }
        
        /// <summary>
        /// 是否全选
        /// </summary>
        public bool IsAllSelected => SelectedCount == TotalCount && TotalCount > 0;
        
        /// <summary>
        /// 是否全不选
        /// </summary>
        public bool IsNoneSelected => SelectedCount == 0;
        
        /// <summary>
        /// 是否部分选中
        /// </summary>
        public bool IsPartialSelected => SelectedCount > 0 && SelectedCount < TotalCount;
    }

    public class LegendDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// If either template is left unset, SelectTemplate returns null for the items routed to
        /// it.
        /// </summary>
        public DataTemplate CircleTemplate { get; set; }
        public DataTemplate RectangleTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Null items, items of other view-model types, and legend items of any type but
            // Rectangle all fall through to the circle template.
            if (item is LegendItemViewModel legendItem && legendItem.LegendItemType == LegendItemType.Rectangle)
            {
                return RectangleTemplate;
            }
            return CircleTemplate; // 默认为圆形
        }
    }
}
