/*
 * Holds the card entries and load status for a timeline card. Both update methods marshal their
 * change onto the UI thread.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;
using System;
using System.Collections.Generic;
using System.Windows;

namespace PrefabComponent.ViewModel
{
    public partial class TimeLineCardViewModel : BaseViewModel
    {
        [ObservableProperty]
        public BulkObservableCollection<TimeCardItemViewModal> timeCardItems = new BulkObservableCollection<TimeCardItemViewModal>();
        [ObservableProperty]
        public DataStatus dataStatus = DataStatus.Normal;
        public void UpdateCardItems(List<TimeCardItemViewModal> items)
        {
            // BeginInvoke queues the work and returns at once, so background threads may call
            // this. The collection changes only when the dispatcher runs the action.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.TimeCardItems.ReplaceRange(items); 
            }));
        }
        public void UpdateStatus(DataStatus dataStatus)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.DataStatus = dataStatus;
            }));
        }
    }
}
