using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;

namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// One legend entry: marker brush key, text and marker shape.
    /// </summary>
    public partial class LegendItemViewModel : BaseViewModel
    {
        [ObservableProperty]
        private string bkColorKey;

        [ObservableProperty]
        private string text;

        [ObservableProperty]
        private LegendItemType legendItemType;
    }
}
