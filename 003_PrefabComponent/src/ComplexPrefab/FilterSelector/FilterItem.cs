/*
 * Wraps one typed value as a filterable entry, exposes it untyped through Value, and decides
 * whether a filter text matches it.
 */
using System;

namespace PrefabComponent.ComplexPrefab.FilterSelector
{
    /// <summary>
    /// 过滤项实现
    /// </summary>
    /// <typeparam name="T">数据类型</typeparam>
    public class FilterItem<T> : IFilterItem
    {
        public string DisplayText { get; set; }
        public string SearchKey { get; set; }
        public T Data { get; set; }
        public object Value => Data;
        public Func<string, bool> CustomMatcher { get; set; }

        public virtual bool MatchesFilter(string filterText)
        {
            // A blank or whitespace-only filter matches every item, before any custom matcher is
            // consulted.
            if (string.IsNullOrWhiteSpace(filterText))
                return true;

            // 使用自定义匹配器
            if (CustomMatcher != null)
                return CustomMatcher(filterText);

            // 默认匹配逻辑
            var lowerFilter = filterText.ToLower();
            // A case-insensitive substring test on both texts; "== true" makes a null text count
            // as no match, e.g. filter "AB" matches DisplayText "Cabin".
            return DisplayText?.ToLower().Contains(lowerFilter) == true ||
                   SearchKey?.ToLower().Contains(lowerFilter) == true;
        }
    }
}
