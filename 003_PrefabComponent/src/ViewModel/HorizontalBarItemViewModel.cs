/*
 * Exposes one observable horizontal bar item for a view to bind to, and derives from BaseModel
 * rather than BaseViewModel.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;
using PrefabComponent.Model.HorizontalBar;

namespace PrefabComponent.ViewModel
{
    public partial class HorizontalBarItemViewModel : BaseModel
    {
        [ObservableProperty]
        private BaseHorizontalBarItemModel itemData;
    }
}
