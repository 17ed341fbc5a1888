/*
 * Holds a bidirectional horizontal bar chart model and changes it on the UI dispatcher. Callers
 * build left and right bar items with the two factory methods, which fix each item's bar
 * direction. They then pass those items to AddItem or AddRange. Each add recomputes the percentage
 * label and zoom of every row, not only the new ones. The title setters and the add methods use
 * BeginInvoke, which queues the work without waiting, so changes take effect later on the UI
 * thread in the order they were queued.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;
using PrefabComponent.Model;
using PrefabComponent.Model.HorizontalBar;
using PrefabComponent.UI;

namespace PrefabComponent.ViewModel
{
    public partial class BidirectionalBarChartViewModel : BaseViewModel
    {
        [ObservableProperty]
        private BidirectionalBarChartModel dataModel = new BidirectionalBarChartModel();
        /// <summary>
        /// Besides storing the title, this switches IsShowTitle on in whichever TitleStyle is
        /// current when the queued action runs. A SetTitleStyle queued afterwards replaces that
        /// style object, and the replacement's own flag then applies.
        /// </summary>
        public void SetTitle(ExtendedModel titleModel)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                DataModel.TitleModel = titleModel;
                DataModel.TitleStyle.IsShowTitle = true;
            }));
        }

        public void SetTitleStyle(ExtendedStyle titleStyle)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // A null style becomes a default ExtendedStyle, so TitleStyle is never set to null
                // through this method.
                if (titleStyle == null)
                {
                    titleStyle = new ExtendedStyle();
                }
                DataModel.TitleStyle = titleStyle;
            }));
        }

        /// <summary>
        /// 左侧柱线
        /// </summary>
        /// <param name="LegendName">左侧，即正数区域图例名称</param>
        /// <param name="StackedData">左侧，即正数区域Model</param>
        public BaseHorizontalBarItemModel CreateLeftBarItem(string LegendName, List<HorizontalBarItemModel> StackedData, HorizontalBarItemStyle ItemStyle = null)
        {
            var item = new BaseHorizontalBarItemModel()
            {
                LegendName = LegendName,
                StackedData = StackedData,
            };
            // The style passed in is changed in place, not copied. Giving the same style object to
            // both factories leaves it with whichever direction was set last.
            item.ItemStyle = ItemStyle ?? new HorizontalBarItemStyle();
            item.ItemStyle.Direction = BarDirection.RightToLeft;
            return item;
        }

        /// <summary>
        /// 右侧柱线
        /// </summary>
        /// <param name="LegendName">右侧，即负数区域图例名称</param>
        /// <param name="StackedData">右侧，即负数区域Model</param>
        public BaseHorizontalBarItemModel CreateRightBarItem(string LegendName, List<HorizontalBarItemModel> StackedData, HorizontalBarItemStyle ItemStyle = null)
        {

            var item = new BaseHorizontalBarItemModel()
            {
                LegendName = LegendName,
                StackedData = StackedData,
            };
            item.ItemStyle = ItemStyle ?? new HorizontalBarItemStyle();
            item.ItemStyle.Direction = BarDirection.LeftToRight;
            return item;
        }


        public void AddItem(string name, BaseHorizontalBarItemModel leftItem, BaseHorizontalBarItemModel rightItem)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {

                var item = new BidirectionalBarItemModel()
                {
                    DataName = name,
                    LeftChartData = leftItem,
                    RightChartData = rightItem,
                };

                // A single add still triggers a full recalculation, because every row's share
                // depends on the totals of all rows.
                DataModel.ChartData.Add(item);
                CalcDataPercent();
            }));

        }

        public void AddRange(List<BidirectionalBarItemModel> data)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                DataModel.ChartData.ReplaceRange(data);
                CalcDataPercent();
            }));
        }

        /// <summary>
        /// 计算寄生柱线百分比
        /// </summary>
        private void CalcDataPercent()
        {
            var data = DataModel.ChartData;
            // An empty collection returns early, which is needed because Max on an empty sequence
            // throws InvalidOperationException.
            if (data.Count == 0)
            {
                return;
            }
            //算左右方向和
            var pMax = data.Sum(x => x.LeftChartData.StackedData.Sum(y => y.BarData));
            var pMin = data.Sum(x => x.RightChartData.StackedData.Sum(y => y.BarData));

            //全局最大值
            var globalMax = Math.Max(data.Max(x => x.LeftChartData.StackedData.Sum(y => y.BarData)),
                data.Max(x => x.RightChartData.StackedData.Sum(y => y.BarData)));

            foreach (var item in data)
            {
                // Example: rows (left 30, right 10) and (left 20, right 40) give sMax = 50 + 50 =
                // 100 and globalMax = 40. The first row's left label is then 30 of 100 formatted
                // with P2, and its zoom is 30 against 40.
                var sMax = pMax + pMin;//理论总和（数据单柱比例中理论最大值是两个方向和）



                var leftSum = item.LeftChartData.StackedData.Sum(y => y.BarData);
                item.LeftChartData.DisplayValue = ( leftSum /sMax).ToString("P2");
                item.LeftChartData.ItemStyle.Zoom = leftSum / globalMax;

                var rightSum = item.RightChartData.StackedData.Sum(y => y.BarData);
                item.RightChartData.DisplayValue = (rightSum / sMax).ToString("P2");
                item.RightChartData.ItemStyle.Zoom = rightSum / globalMax;
            }
        }

        /// <summary>
        /// The empty body means invalidation leaves this chart's model and computed values
        /// unchanged.
        /// </summary>
        public override void InvalidatePrefab()
        {
           
        }
    }
}
