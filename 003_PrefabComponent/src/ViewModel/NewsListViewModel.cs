/*
 * Exposes a news list for binding, forwards selection changes to a caller-supplied callback and
 * replaces the items on the UI dispatcher.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;
using System;
using System.Collections.Generic;
using System.Windows;

namespace PrefabComponent.ViewModel
{
    public partial class NewsListViewModel : ObservableObject
    {
        [ObservableProperty]
        public BulkObservableCollection<NewsItem> newsItems = new BulkObservableCollection<NewsItem>();
       
        private Thickness _margin = new Thickness(4, 2, 4, 2);

        public void OnSelectionChanged(object e)
        {
            // With no handler assigned the selection change is dropped.
            ChangedEventHandler?.Invoke(e);
        }

        public Action<Object> ChangedEventHandler { get; set; }  

        public Thickness Margin
        {
            get { return _margin; }
            set {  SetProperty(ref _margin, value); }
        }


        public void UpdateNewItems(List<NewsItem> items)
        {
            // Queued asynchronously, so the collection has not changed yet when this method
            // returns.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                NewsItems.ReplaceRange(items);
            }));
        }
    }
}
