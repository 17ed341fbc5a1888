/*
 * Holds one key/value text pair. The toolkit's ObservableProperty generates notifying Key and
 * Value properties from these fields.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;
using System.Windows;

namespace PrefabComponent.ViewModel
{
    public partial class ContentItemViewModel : BaseViewModel
    {
        [ObservableProperty]
        public string key;
        [ObservableProperty]
        public string value;
    }
}
