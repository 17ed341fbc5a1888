using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;
using PrefabComponent.Model.TitleBar;

namespace PrefabComponent.ViewModel.TitleBar
{
    /// <summary>
    /// 通用标题文本预制件的ViewModel
    /// - Model中持有标题文本、可见性属性
    /// </summary>
    public partial class TitleTextViewModel : BaseViewModel
    {
        /// <summary>
        /// 持有标题文本Model
        /// </summary>
        [ObservableProperty]
        private TitleTextModel model = new();
    }
}
