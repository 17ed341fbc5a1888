/*
 * Hosts a list view of timeline entries and scrolls it back to the first entry whenever the list's
 * current item changes.
 */
using PrefabComponent.Base;
using PrefabComponent.ViewModel;
using System;
using System.Windows;
using System.Windows.Media;

namespace PrefabComponent.UI
{
    /// <summary>
    /// TimeLineCard.xaml 的交互逻辑
    /// </summary>
    public partial class TimeLineCard : BasePrefab
    {
        public TimeLineCard()
        {
            InitializeComponent();
            // The subscription is to the items view's current-item notifications rather than to
            // selection, and it is made once in the constructor.
            _timeLineCardListView.Items.CurrentChanged += OnItemsCurrentChanged;
        }

        private static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                var child = VisualTreeHelper.GetChild(obj, i);
                if (child is T)
                {
                    return child as T;
                }
                var childOfChild = FindVisualChild<T>(child);
                if (childOfChild is not null)
                {
                    return childOfChild;
                }
            }
            return null;
        }

        private void OnItemsCurrentChanged(object sender, EventArgs e)
        {
            // The count check skips scrolling for an empty or missing item list, where reading
            // Items[0] would fail.
            if (_timeLineCardListView.Items?.Count > 0)
            {
                _timeLineCardListView.ScrollIntoView(_timeLineCardListView.Items[0]);
            }
        }
    }
}
