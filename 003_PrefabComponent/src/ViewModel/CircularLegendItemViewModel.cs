using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;

namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// 图例子项视图模型
    /// </summary>
    public partial class CircularLegendItemViewModel : BaseViewModel
    {

        /// <summary>
        /// 图例颜色
        /// </summary>
        [ObservableProperty]
        public string circularColor;

        /// <summary>
        /// 图例文本
        /// </summary>
        [ObservableProperty]
        public string circularText;
    }

}
