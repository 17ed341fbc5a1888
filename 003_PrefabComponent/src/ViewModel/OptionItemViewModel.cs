/*
 * One option entry: display text plus an arbitrary tag, both exposed as change-notifying generated
 * properties.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;

namespace PrefabComponent.ViewModel
{

    public partial class OptionItemViewModel : BaseViewModel
    {
        [ObservableProperty]
        private string content;
        [ObservableProperty]
        private object tag;
    }
}
