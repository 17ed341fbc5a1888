/*
 * Holds one key/value pair for display, with brush keys for the key and value text, an underline
 * flag, a tooltip and a feature identifier, each exposed as an observable property that the MVVM
 * toolkit generates.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;

namespace PrefabComponent.Business
{
    public partial class KeyValueItem : BaseViewModel
    {
        [ObservableProperty]
        private string itemKey;

        [ObservableProperty]
        private string itemValue;

        [ObservableProperty]
        private string keyBrushKey = Privotec.UI.BrushKeys.C2;

        [ObservableProperty]
        private string valueBrushKey;

        [ObservableProperty]
        private bool isUnerline;

        [ObservableProperty]
        private string tooltips;

        [ObservableProperty]
        private string featureGuid;

    }
}
