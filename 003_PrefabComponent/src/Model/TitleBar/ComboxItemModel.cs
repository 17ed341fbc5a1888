using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;

namespace PrefabComponent.Model.TitleBar
{
    /// <summary>
    /// One item of a title-bar combo box: Key is what selection reports, Text what is shown.
    /// </summary>
    public partial class ComboxItemModel : BaseModel
    {
        [ObservableProperty]
        private string key = string.Empty;

        [ObservableProperty]
        private string text = string.Empty;
    }
}
