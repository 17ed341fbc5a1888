using Privotec.UI;

namespace PrefabComponent.Model.OneColumnCard
{
    /// <summary>
    /// Plain settable properties with no change notification; the colour properties hold brush
    /// resource keys from BrushKeys, and Width defaults to 120.
    /// </summary>
    public class OneColumnCardStyle
    {
        /// <summary>
        /// 边框颜色
        /// </summary>
        public string BorderColorKey { get; set; } = BrushKeys.L2;

        /// <summary>
        /// 标题背景颜色
        /// </summary>
        public string TitleBackgroundColorKey { get; set; } = BrushKeys.Transparent;

        /// <summary>
        /// 背景颜色
        /// </summary>
        public string BackgroundColorKey { get; set; } = BrushKeys.Transparent;

        /// <summary>
        /// 宽度
        /// </summary>
        public double Width { get; set; } = 120.0;
    }
}
