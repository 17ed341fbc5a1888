/*
 * Extension methods that turn strings, object lists or an async loader into FilterItem lists for
 * an InputFilterSelector's ViewModel, and connect its ItemSelected and TextChanged events to
 * caller callbacks. Static sources are built eagerly and handed to SetStaticDataSource. The async
 * path instead stores a delegate that builds items from whatever the loader returns for a given
 * search text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PrefabComponent.ComplexPrefab.FilterSelector
{
    /// <summary>
    /// 输入过滤选择器的扩展方法
    /// </summary>
    public static class InputFilterHelper
    {
        /// <summary>
        /// 设置字符串列表作为数据源
        /// </summary>
        public static void SetupStringList(this InputFilterSelector selector, IEnumerable<string> stringList)
        {
            // Each string is its own display text, search key and payload, so a selection hands
            // back the string itself; ToList builds the items once.
            var items = stringList.Select(str => new FilterItem<string>
            {
                DisplayText = str,
                SearchKey = str,
                Data = str
            }).Cast<IFilterItem>().ToList();

            selector.ViewModel.SetStaticDataSource(items);
        }

        /// <summary>
        /// 设置异步数据加载器
        /// </summary>
        public static void SetupAsyncDataLoader<T>(this InputFilterSelector selector,
            Func<string, Task<IEnumerable<T>>> dataLoader,
            Func<T, string> displayTextSelector,
            Func<T, string> searchKeySelector = null)
        {
            // Assignment replaces any earlier loader rather than adding to it.
            selector.ViewModel.AsyncDataLoader = async (searchText) =>
            {
                var data = await dataLoader(searchText);
                // The search key falls back to the display text when no key selector is given or
                // it returns null.
                return data.Select(item => new FilterItem<T>
                {
                    DisplayText = displayTextSelector(item),
                    SearchKey = searchKeySelector?.Invoke(item) ?? displayTextSelector(item),
                    Data = item
                }).Cast<IFilterItem>().ToList();
            };
        }

        /// <summary>
        /// 设置对象列表作为数据源（返回要传递的对象）
        /// </summary>
        public static void SetupObjectList<T>(this InputFilterSelector selector,
            IEnumerable<T> objectList,
            Func<T, string> displayTextSelector,
            Func<T, string> searchKeySelector = null,
            Func<T, string, bool> customMatcher = null)
        {
            // The matcher closure captures obj, so each item checks its own object against the
            // filter text; without customMatcher, the default text matching applies.
            var items = objectList.Select(obj => new FilterItem<T>
            {
                DisplayText = displayTextSelector(obj),
                SearchKey = searchKeySelector?.Invoke(obj) ?? displayTextSelector(obj),
                Data = obj,
                CustomMatcher = customMatcher != null ? filterText => customMatcher(obj, filterText) : null
            }).Cast<IFilterItem>().ToList();

            selector.ViewModel.SetStaticDataSource(items);
        }


        /// <summary>
        /// 注册选中事件回调（返回要传递的对象）
        /// </summary>
        public static void OnItemSelected<T>(this InputFilterSelector selector, Action<T> callback)
        {
            // Values that are not T, including null, are skipped silently; each call adds another
            // handler, so registering twice fires the callback twice.
            selector.ItemSelected += (item) =>
            {
                if (item.Value is T typedValue)
                {
                    callback(typedValue);
                }
            };
        }

        /// <summary>
        /// 注册文本变化回调
        /// </summary>
        public static void OnTextChanged(this InputFilterSelector selector, Action<string> callback)
        {
            // The callback is subscribed directly and receives the text as the event supplies it.
            selector.TextChanged += callback;
        }
    }
}
