using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;

namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// A button of a PopupOptionSelectorGroupViewModel: its caption and the selector it opens.
    /// </summary>
    public partial class PopupOptionSelectorButtonViewModel : BaseViewModel
    {
        [ObservableProperty]
        private string buttonText;

        [ObservableProperty]
        private PopupOptionSelectorViewModel selectorViewModel;
    }
}
