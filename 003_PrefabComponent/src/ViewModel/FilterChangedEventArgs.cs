using System;
using PrefabComponent.ViewModel;

namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// 过滤器变化事件参数
    /// </summary>
    public class FilterChangedEventArgs : EventArgs
    {
        /// <summary>
        /// 过滤器分组标题
        /// </summary>
        public string GroupTitle { get; set; }
        
        /// <summary>
        /// 过滤器标签文本
        /// </summary>
        public string Label { get; set; }
        
        /// <summary>
        /// 过滤器标签值
        /// </summary>
        public object Tag { get; set; }
        
        /// <summary>
        /// 过滤器是否激活
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// 过滤器类型
        /// </summary>
        public FilterItemType Type { get; set; }

        /// <summary>
        /// 输入值（用于输入框类型）
        /// </summary>
        public int NumericValue { get; set; }

        /// <summary>
        /// 输入框前缀文本
        /// </summary>
        public string InputPrefix { get; set; }

        /// <summary>
        /// 输入框后缀文本
        /// </summary>
        public string InputSuffix { get; set; }
    }
}
