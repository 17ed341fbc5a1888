using System;
using CommunityToolkit.Mvvm.ComponentModel;

namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// One event of a timeline: date, title, text, optional link, and the brush keys it is drawn with.
    /// </summary>
    public partial class TimeLineItem : ObservableObject
    {
        [ObservableProperty]
        private DateTime date;

        [ObservableProperty]
        private string title = string.Empty;

        [ObservableProperty]
        private string content = string.Empty;

        [ObservableProperty]
        private string linkUrl;

        [ObservableProperty]
        private string linkPrefixText;

        [ObservableProperty]
        private string textColor;

        [ObservableProperty]
        private string expandTextColor;

        [ObservableProperty]
        private string lineColorKey;

        [ObservableProperty]
        private string titleColorKey;

        [ObservableProperty]
        private bool isExpanded;
    }
}
