/*
 * Holds the tab control's tab item collection and its appearance settings for a WPF view to bind
 * to. Each field marked with the ObservableProperty attribute gets a generated public property
 * that raises change notification, so style edits reach the view at runtime. Colour settings are
 * brush resource key strings taken from BrushKeys, not brush objects. New tab items come in
 * through UpdateTabItems, which moves the replacement onto the UI dispatcher. IsAutoAlign and
 * OnTabSelectionChanged are plain public fields, so assigning them raises no change notification.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Privotec.UI;
using PrefabComponent.Base;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;

namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// CustomTabControl控件的样式的viewModel
    /// </summary>
    public partial class CustomTabControlViewModel : BaseViewModel
    {
        /// <summary>
        /// Tab选中项改变时的回调
        /// </summary>
        public Action<object> OnTabSelectionChanged;
        #region Tab属性

        /// <summary>
        /// Starts as an empty collection, so the view can bind to it from the start. UpdateTabItems
        /// changes its contents in place and never assigns a new instance, so bindings made to this
        /// collection keep seeing the new items.
        /// </summary>
        [ObservableProperty]
        private BulkObservableCollection<CustomTabItemViewModel> customTabItems = new();

        /// <summary>
        /// Returns before the items change, because the replacement is only queued on the
        /// dispatcher. A caller that reads CustomTabItems right after this call still sees the old
        /// items. The tabItems reference is used only when the queued action runs, so edits the
        /// caller makes to that list before then can show up in the result. This needs a running
        /// WPF Application, because Application.Current supplies the dispatcher.
        /// </summary>
        public void UpdateTabItems(List<CustomTabItemViewModel> tabItems)
        {
            // BeginInvoke queues the work without blocking, so this method can be called from a
            // background thread. The collection is then changed on the dispatcher's UI thread,
            // which the WPF controls bound to it need.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Swaps the whole set of tab items in one call on the existing collection, rather
                // than clearing it and adding the items one at a time from here.
                CustomTabItems.ReplaceRange(tabItems);
            }));
        }
        /// <summary>
        /// 线条宽度
        /// </summary>
        [ObservableProperty]
        private double lineWidth = 30;

        /// <summary>
        /// 线条高度
        /// </summary>
        [ObservableProperty]
        private double lineHeight = 3;

        /// <summary>
        /// 是否自动宽度对齐为最大的的那一项的宽度
        /// </summary>
        public bool IsAutoAlign = false;

        /// <summary>
        /// 选中的项文本前景色
        /// </summary>
        [ObservableProperty]
        private string itemSelectedForeground = BrushKeys.T2;

        /// <summary>
        /// 未选中项文本前景色
        /// </summary>
        [ObservableProperty]
        private string itemNormalForeground = BrushKeys.C21;

        /// <summary>
        /// 未选中主文本的前景色
        /// </summary>
        [ObservableProperty]
        private string subScriptNormalForeground = BrushKeys.C21;

        /// <summary>
        /// 未选中副文本的前景色
        /// </summary>
        [ObservableProperty]
        private string superScriptNormalForeground = BrushKeys.C21;

        /// <summary>
        /// 选中行的前景色
        /// </summary>
        [ObservableProperty]
        private string itemSelectedBottomLineFill = BrushKeys.T2;

        /// <summary>
        /// tabControl的border颜色
        /// </summary>
        [ObservableProperty]
        private string tabControlBorderColor = BrushKeys.F41;

        /// <summary>
        /// tabControl的border厚度
        /// </summary>
        [ObservableProperty]
        private Thickness tabControlBorderThickness = new Thickness(0, 0, 0, 1);

        /// <summary>
        /// 子项的margin
        /// </summary>
        [ObservableProperty]
        private Thickness itemMargin = new Thickness(5, 0, 5, 0);

        /// <summary>
        /// Item的未选中颜色
        /// </summary>
        [ObservableProperty]
        private string tabItemNormalBackground = BrushKeys.Transparent;

        /// <summary>
        /// Item的选中颜色
        /// </summary>
        [ObservableProperty]
        private string tabItemSelectedBackground = BrushKeys.Transparent;

        /// <summary>
        /// tabControl的内边距
        /// </summary>
        [ObservableProperty]
        Thickness tabControlPadding = new Thickness(0);

        /// <summary>
        /// tabControl的拐角弧度
        /// </summary>
        [ObservableProperty]
        private double tabControlCornerRadius = 0;

        /// <summary>
        /// item线条/背景的颜色
        /// </summary>
        [ObservableProperty]
        private string tabItemSeplineFill;

        /// <summary>
        /// item拐角的弧度
        /// </summary>
        [ObservableProperty]
        private double tabItemCornerRadius = 0;

        /// <summary>
        /// item隐藏线条
        /// </summary>
        [ObservableProperty]
        private bool isHideSeplineSelected = false;

        /// <summary>
        /// Tab项的水平对齐方式
        /// </summary>
        [ObservableProperty]
        private HorizontalAlignment tabItemHorizontaolAlignment = HorizontalAlignment.Center;

        /// <summary>
        /// 副标题字体大小
        /// </summary>
        [ObservableProperty]
        private double superScriptFontSize = 9;

        /// <summary>
        /// 主标题体大小
        /// </summary>
        [ObservableProperty]
        private double subScriptFontSize = 12;

        /// <summary>
        /// 副标题字体粗度
        /// </summary>
        [ObservableProperty]
        private FontWeight superScriptFontWeight = FontWeights.SemiBold;

        /// <summary>
        /// 主标题字体粗度
        /// </summary>
        [ObservableProperty]
        private FontWeight subScriptFontWeight = FontWeights.Normal;

        /// <summary>
        /// 头部字体大小-归属block
        /// </summary>
        [ObservableProperty]
        private double headerFontSize = 12;

        /// <summary>
        /// 头部字体粗度-归属block
        /// </summary>
        [ObservableProperty]
        private FontWeight headerFontWeight = FontWeights.Normal;

        /// <summary>
        /// header距离上下左右的距离
        /// </summary>
        [ObservableProperty]
        Thickness headerPadding = new Thickness(5, 0, 5, 0);


        /// <summary>
        /// TabControl的类型
        /// </summary>
        [ObservableProperty]
        private string tabControlType = "Line";
        #endregion
    }
}
