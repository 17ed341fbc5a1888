/*
 * Notifying data for one timeline card entry: a title, its key/value content rows, year and day
 * texts, a first-item flag and three layout margins.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using PrefabComponent.Base;
using System.Windows;

namespace PrefabComponent.ViewModel
{
    public partial class TimeCardItemViewModal : BaseViewModel
    {
        [ObservableProperty]
        public string title;
        [ObservableProperty]
        public BulkObservableCollection<ContentItemViewModel> contentItems;
        [ObservableProperty]
        public string year;
        [ObservableProperty]
        public string dateInMonth;
        [ObservableProperty]
        public bool isFirstItem;
        /// <summary>
        /// Thickness takes left, top, right, bottom, so a top of -5 pulls the element up five
        /// units.
        /// </summary>
        [ObservableProperty]
        public Thickness timeMargin = new Thickness(0, -5, 5, 0);
        [ObservableProperty]
        public Thickness circleMargin = new Thickness(0);
        [ObservableProperty]
        public Thickness titleMargin = new Thickness(5, -5, 5, 5);
    }

}
