using System;
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;

namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// Expandable timeline: its events, the no-data placeholder, and the link and scroll hooks.
    /// </summary>
    public partial class TimelineExpViewModel : ObservableObject
    {
        [ObservableProperty]
        private ObservableCollection<TimeLineItem> items = new();

        [ObservableProperty]
        private bool isDataAvailable;

        [ObservableProperty]
        private string iconKey;

        [ObservableProperty]
        private string noDataTextKey;

        /// <summary>
        /// Raised with the item whose link was clicked.
        /// </summary>
        public Action<TimeLineItem> OnLinkClick { get; set; }

        /// <summary>
        /// Set by the view; scrolls the list back to its top.
        /// </summary>
        public Action OnScrollTop { get; set; }
    }
}
