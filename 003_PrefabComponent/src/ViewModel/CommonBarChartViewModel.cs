/*
 * Replaces the chart data of a card model through SetData. It uses the synchronous
 * Dispatcher.Invoke, so the caller blocks until the UI thread has applied the new data.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using static Privotec.UI.Theme;
using PrefabComponent.Base;
using PrefabComponent.Model;
using PrefabComponent.Model.HorizontalBar;
using System.Windows;

namespace PrefabComponent.ViewModel
{
    public partial class CommonBarChartViewModel : BaseViewModel
    {
        [ObservableProperty]
        private CommonCardModel dataModel = new CommonCardModel();

        public void SetData(CommonBarChartItemModel data)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                DataModel.ChartData = data;
            });
        }
    }
}
