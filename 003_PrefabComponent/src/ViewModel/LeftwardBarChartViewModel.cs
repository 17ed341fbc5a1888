/*
 * Loads stacked bars into an observable chart collection on the UI thread and then recomputes each
 * bar's percentage label and relative length. SetData must run before InvalidatePrefab, or nothing
 * is drawn. The label divides each bar's total by SumValue when that is positive, and otherwise by
 * the total of all bars. Every bar's length is scaled against the largest bar total.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;
using PrefabComponent.Model.HorizontalBar;

namespace PrefabComponent.ViewModel;

/// <summary>
/// 仅在第一次加载的时候绘制，其余时候仅改变数据更新绘制
/// </summary>
public partial class LeftwardBarChartViewModel : BaseViewModel
{
    /// <summary>
    /// 数据模型
    /// </summary>
    [ObservableProperty] private OneColumnCardModel dataModel = new OneColumnCardModel();

    /// <summary>
    /// Keeps the list from the latest SetData call; the chart collection is refilled from it.
    /// </summary>
    private List<LeftwardBarItemModel> _barChartTempList = new List<LeftwardBarItemModel>();

    /// <summary>
    /// 背景或者重叠柱形高度所占百分比的数值
    /// </summary>
    public double SumValue { get; set; }

    /// <summary>
    ///  是否滚动到顶部
    /// </summary>
    [ObservableProperty] private bool isScrollTop;


    public void SetData(List<LeftwardBarItemModel> data)
    {
        _barChartTempList = data;
        // Invoke runs synchronously on the UI thread, so ChartData has been replaced before
        // SetData returns.
        Application.Current.Dispatcher.Invoke(() =>
        {
            DataModel.ChartData.ReplaceRange(_barChartTempList);
        });
    }


    /// <summary>
    /// 数据刷新，这是公共方法，别的组件也会调他.它是组件必须实现的方法，管理组件数据可视化的刷新使用的
    /// </summary>
    public override void InvalidatePrefab()
    {
        Application.Current.Dispatcher.Invoke(() =>
        {
            // Max throws on an empty ChartData, so nothing is refreshed until SetData has supplied
            // at least one bar.
            if (!DataModel.ChartData.Any())
            {
                return;
            }

            // The largest stacked total becomes the reference length for Zoom, so the longest bar
            // gets 1.
            var maxX = DataModel.ChartData.Max(x => x.StackedData.Sum(y => y.BarData));
            var totalSum = DataModel.ChartData.Sum(x => x.StackedData.Sum(y => y.BarData));

            foreach (var item in DataModel.ChartData)
            {
                var sum = item.StackedData.Sum(y => y.BarData);
                // For example, with bar totals of 20 and 30 and SumValue 0, the labels are 40.00%
                // and 60.00%; with SumValue 200 they become 10.00% and 15.00%.
                item.DisplayValue = SumValue <= 0 ? (sum / totalSum).ToString("P2") : (sum / SumValue).ToString("P2");
                // With the same totals, the Zoom values are about 0.667 and 1.
                item.ItemStyle.Zoom = sum / maxX;
            }
        });
    }
}
