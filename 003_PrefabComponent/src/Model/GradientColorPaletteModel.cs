/*
 * Model with two observable fields: the CommunityToolkit generator turns backgroundColor and
 * context into BackgroundColor and Context properties that raise change notifications, starting as
 * a transparent brush and an empty string.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;
using System.Windows.Media;

namespace PrefabComponent.Model
{
    /// <summary>
    /// 渐变色块预制件的Model
    /// </summary>
    public partial class GradientColorPaletteModel : BaseModel
    {
        /// <summary>
        /// 背景意向圆Border背景色
        /// </summary>
        [ObservableProperty]
        private Brush backgroundColor = Brushes.Transparent;

        /// <summary>
        /// 意向圆中的数值内容
        /// </summary>
        [ObservableProperty]
        private string context = string.Empty;

        public GradientColorPaletteModel() : base() { }
    }
}
