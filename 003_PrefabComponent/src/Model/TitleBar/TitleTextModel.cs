using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;

namespace PrefabComponent.Model.TitleBar
{
    /// <summary>
    /// Text of a title-bar title.
    /// </summary>
    public partial class TitleTextModel : BaseModel
    {
        [ObservableProperty]
        private string text = string.Empty;
    }
}
