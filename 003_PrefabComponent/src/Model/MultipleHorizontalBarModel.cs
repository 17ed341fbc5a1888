/*
 * Holds horizontal-bar chart items in an observable collection, and ReplaceRangeAsync swaps the
 * collection's contents on the WPF UI thread.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;
using PrefabComponent.ViewModel;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;

namespace PrefabComponent.Model
{
    public partial class MultipleHorizontalBarModel : BaseModel
    {
        [ObservableProperty]
        private BulkObservableCollection<HorizontalBarItemViewModel> chartData = new BulkObservableCollection<HorizontalBarItemViewModel>();

        public async Task ReplaceRangeAsync(List<HorizontalBarItemViewModel> data)
        {
            // Marshals the replacement to the dispatcher so the bound collection changes on the UI
            // thread, while callers on any thread can await it.
            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                chartData.ReplaceRange(data);
            });
        }
    }
}
