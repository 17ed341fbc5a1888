/*
 * Holds the legend entries bound by the view and swaps in a whole new set on request. The swap is
 * queued onto the application's UI dispatcher, so UpdateLegend can be called from any thread.
 */
using System;
using System.Collections.Generic;
using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;
using PrefabComponent.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
namespace PrefabComponent.ViewModel
{
    public partial class LegendViewModel : BaseViewModel
    {
        [ObservableProperty]
        private BulkObservableCollection<LegendItemViewModel> _legendItems = new BulkObservableCollection<LegendItemViewModel>();

        public void UpdateLegend(List<LegendItemViewModel> legendItems)
        {
            // BeginInvoke returns before the swap runs, so the caller's list is read later and any
            // change made to it after this call shows up.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                LegendItems.ReplaceRange(legendItems);
            }));
        }
    }
}
