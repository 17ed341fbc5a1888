/*
 * Holds the observable state of one title-bar button; each field below backs a generated property
 * that raises change notifications when set.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;

namespace PrefabComponent.Model.TitleBar
{
    /// <summary>
    /// One button of a title-bar button group.
    /// </summary>
    public partial class ButtonItemModel : BaseModel
    {
        [ObservableProperty]
        private string key;

        [ObservableProperty]
        private string text;

        [ObservableProperty]
        private string iconKey;

        [ObservableProperty]
        private string tooltip;

        /// <summary>
        /// IsEnabled and IsVisible start true, so a new button is shown and usable until a caller
        /// turns either off.
        /// </summary>
        [ObservableProperty]
        private bool isEnabled = true;

        [ObservableProperty]
        private bool isVisible = true;

        [ObservableProperty]
        private bool isSelected;

        [ObservableProperty]
        private object tag;
    }
}
