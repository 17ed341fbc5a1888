using CommunityToolkit.Mvvm.ComponentModel;
using Privotec.UI;
using PrefabComponent.Base;

namespace PrefabComponent.Model.HorizontalBar
{
    /// <summary>
    /// 条形柱体数据Model
    /// </summary>
    public partial class HorizontalBarItemModel : BaseModel
    {
        /// <summary>
        /// 柱体名称
        /// </summary>
        [ObservableProperty]
        private string barName = string.Empty;

        /// <summary>
        /// 柱体数据
        /// </summary>
        [ObservableProperty]
        private double barData = double.NaN;

        /// <summary>
        /// 柱体颜色
        /// </summary>
        [ObservableProperty]
        private string barColorKey = BrushKeys.Gray3;
    }
}
