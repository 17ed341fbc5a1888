/*
 * Loads stacked bars into an observable chart collection on the UI thread and then recomputes each
 * bar's percentage label and relative length. SetData must run before InvalidatePrefab, or nothing
 * is drawn. Percentages are always shares of the total of all bars.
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
public partial class RightwardBarChartViewModel : BaseViewModel
{
    /// <summary>
    /// 数据模型
    /// </summary>
    [ObservableProperty] private RightwardBarChartModel dataModel = new RightwardBarChartModel();

    /// <summary>
    /// Keeps the list from the latest SetData call; the chart collection is refilled from it.
    /// </summary>
    private List<RightwardBarItemModel> _barChartTempList = new List<RightwardBarItemModel>();

    public void SetData(List<RightwardBarItemModel> data)
    {
        _barChartTempList = data;
        // Invoke blocks until the collection has been replaced on the UI thread.
        Application.Current.Dispatcher.Invoke(() =>
            {
                DataModel.ChartData.ReplaceRange(_barChartTempList);
            }
        );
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

            var maxX = DataModel.ChartData.Max(x => x.StackedData.Sum(y => y.BarData));
            var totalSum = DataModel.ChartData.Sum(x => x.StackedData.Sum(y => y.BarData));

            foreach (var item in DataModel.ChartData)
            {
                var sum = item.StackedData.Sum(y => y.BarData);
                // For example, bar totals of 10 and 30 give a total of 40 and the labels 25.00%
                // and 75.00%.
                item.DisplayValue = (sum / totalSum).ToString("P2");
                // With those totals, the Zoom values are about 0.333 and 1, scaled against the
                // largest total of 30.
                item.ItemStyle.Zoom = sum / maxX;
            }
        });
    }
}
