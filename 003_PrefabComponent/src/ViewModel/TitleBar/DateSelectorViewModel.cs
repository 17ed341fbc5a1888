using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;
using PrefabComponent.Model.TitleBar;

namespace PrefabComponent.ViewModel.TitleBar
{
    /// <summary>
    /// View model of the title-bar date selector.
    /// </summary>
    public partial class DateSelectorViewModel : BaseViewModel
    {
        [ObservableProperty]
        private DateSelectorModel model = new();
    }
}
