/*
 * Keeps a pie chart's legend entries in a bulk observable collection and replaces them all in one
 * step when a new item list arrives.
 */
using PrefabComponent.Base;
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using System.Windows;

namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// 扇形图图例视图模型
    /// </summary>
    public partial class CircularLegendViewModel : BaseViewModel
    {
      
        /// <summary>
        /// 扇形图图例集合
        /// </summary>
        [ObservableProperty]
        private BulkObservableCollection<CircularLegendItemViewModel> circularLegendItems = new BulkObservableCollection<CircularLegendItemViewModel>();

 
        /// <summary>
        /// 更新扇形图图例
        /// </summary>
        /// <param name="legendItems">图例集合</param>
        public void UpdateCircularLegend(List<CircularLegendItemViewModel> legendItems)
        {
            //更新后台线程调整为主线程
            Application.Current.Dispatcher.BeginInvoke(
               new Action(() =>
                {
                    // Runs later on the WPF dispatcher because callers may be on a background
                    // thread, so changes made to legendItems before it runs are also applied.
                    CircularLegendItems.ReplaceRange(legendItems);
                }));
        } 
    }
}
