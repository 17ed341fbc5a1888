/*
 * Tracks which timeline events are on screen and drives load-more for a scrolling list of
 * TimelineEventViewModel items. The view passes its ScrollViewer to the scroll command. The
 * visible items, plus one neighbour on each side, are cached and handed to the
 * HandleScrollChangedAsync hook. The load-more command runs the HandleLoadMoreDataAsync hook and
 * skips calls while one is still running. Both hooks do nothing here, so subclasses supply the
 * real work.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using PrefabComponent.Base;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;

namespace PrefabComponent.ViewModel
{
    public partial class TimelineEventListViewModel : BaseViewModel
    {
        public Action<object> KeyClickedAction { get; set; }
        public BulkObservableCollection<TimelineEventViewModel> TimeLineCollection { get; set; } = new BulkObservableCollection<TimelineEventViewModel>();
        [ObservableProperty]
        private bool isShowUpdateButton;
        /// <summary>
        /// The commands are private and reach the view only through the GetLoadMoreAction and
        /// GetScrollChangedAction methods.
        /// </summary>
        private AsyncRelayCommand LoadMoreDataCommand { get; set; }
        private AsyncRelayCommand<ScrollViewer> ScrollChangedCommand { get; set; }
        private List<TimelineEventViewModel> _visibleItems = new List<TimelineEventViewModel>();
        /// <summary>
        /// Plain stored flag. It is set and read only through EnableScrollAtTop and IsScrollAtTop.
        /// </summary>
        private bool _isScrollAtTop { get; set; }
        private bool _isLoading;


        public AsyncRelayCommand GetLoadMoreAction()
        {
            return LoadMoreDataCommand;
        }
        public AsyncRelayCommand<ScrollViewer> GetScrollChangedAction()
        {
            return ScrollChangedCommand;
        }

        public bool IsScrollAtTop() { return _isScrollAtTop; }
        public void EnableScrollAtTop(bool bTop) { _isScrollAtTop = bTop; }

        public TimelineEventListViewModel()
        {
            // CanLoadMoreTimelineData reads _isLoading, so the command reports it cannot run while
            // a load is in progress.
            LoadMoreDataCommand = new AsyncRelayCommand(LoadMoreTimelineDataAsync, CanLoadMoreTimelineData); ;
            ScrollChangedCommand = new AsyncRelayCommand<ScrollViewer>(ScrollChangedAsync);
        }
        protected async Task ScrollChangedAsync(ScrollViewer scrollViewer)
        {
            if (scrollViewer == null)
            {
                return;
            }
            // The visibility scan works only when the ScrollViewer directly hosts an ItemsControl;
            // otherwise the cache keeps its previous contents.
            if (scrollViewer.Content is ItemsControl itemsControl)
            {
                // The cache is cleared and refilled in place. The list that GetVisibleItems()
                // returned earlier therefore changes on every scroll.
                _visibleItems.Clear();
                List<TimelineEventViewModel> visibleItems = GetVisibleItems(scrollViewer, itemsControl);
                foreach (TimelineEventViewModel visibleItem in visibleItems)
                {
                    _visibleItems.Add(visibleItem);
                }
                await HandleScrollChangedAsync(visibleItems);
            }
        }
        protected virtual Task HandleScrollChangedAsync(List<TimelineEventViewModel> timelineEventViewModels)
        {
            return Task.CompletedTask;
        }
        /// <summary>
        /// An item counts as visible when its container's top-left corner lies within [0,
        /// ActualHeight) of the viewer. Items without a generated container, such as unrealised
        /// ones, are skipped. Example: ten items with items 3 to 5 visible gives 2, 3, 4, 5, 6.
        /// </summary>
        private List<TimelineEventViewModel> GetVisibleItems(ScrollViewer scrollViewer, ItemsControl itemsControl)
        {
            var visibleItems = new List<TimelineEventViewModel>();
            int firstVisibleIndex = -1;
            int lastVisibleIndex = 0;
            for (int i = 0; i < itemsControl.Items.Count; i++)
            {
                var item = itemsControl.ItemContainerGenerator.ContainerFromIndex(i) as FrameworkElement;
                if (item != null)
                {
                    Point position = item.TransformToAncestor(scrollViewer).Transform(new Point(0, 0));
                    if (position.Y >= 0 && position.Y < scrollViewer.ActualHeight)
                    {
                        if (itemsControl.Items[i] is TimelineEventViewModel viewModel)
                        {
                            if (firstVisibleIndex == -1)
                            {
                                firstVisibleIndex = i;
                            }
                            lastVisibleIndex = i;
                            visibleItems.Add(viewModel);
                        }
                    }
                }
            }
            // Adding the item just before the first visible one can include an entry whose top
            // edge has scrolled above the viewport while part of it still shows.
            if (firstVisibleIndex > 0 && itemsControl.Items[firstVisibleIndex - 1] is TimelineEventViewModel firstVisibleModel)
            {
                visibleItems.Insert(0, firstVisibleModel);
            }

            if (lastVisibleIndex < itemsControl.Items.Count - 1 && itemsControl.Items[lastVisibleIndex + 1] is TimelineEventViewModel lastVisibleModel)
            {
                visibleItems.Add(lastVisibleModel);
            }
            return visibleItems;
        }

        public List<TimelineEventViewModel> GetVisibleItems()
        {
            return _visibleItems;
        }
        /// <summary>
        /// The _isLoading guard drops re-entrant calls instead of queuing them.
        /// </summary>
        private async Task LoadMoreTimelineDataAsync()
        {
            if (_isLoading)
            {
                return;
            }
            _isLoading = true;
            try
            {
                await HandleLoadMoreDataAsync();
            }
            finally
            {
                // Resetting in finally means a throwing handler still leaves later loads possible.
                _isLoading = false;
            }
        }

        protected virtual Task HandleLoadMoreDataAsync()
        {
            return Task.CompletedTask;
        }
        private bool CanLoadMoreTimelineData()
        {
            return !_isLoading;
        }
        public override void InvalidatePrefab()
        {
        }

 
    }
}
