using CommunityToolkit.Mvvm.ComponentModel;
using Privotec.UI;
using PrefabComponent.Base;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace PrefabComponent.Model
{
    public partial class ContentBoxTitleModel : BaseModel
    {
        #region 标题内容
        /// <summary>
        /// 标题内容
        /// </summary>
        [ObservableProperty]
        private string titleText;
        #endregion

        #region 标题颜色
        /// <summary>
        /// 标题颜色
        /// </summary>
        [ObservableProperty]
        private string titleForegroundKey = BrushKeys.C11;
        #endregion

        #region 标题粗细
        /// <summary>
        /// 标题粗细
        /// </summary>
        [ObservableProperty]
        private int titleFontWeight;
        #endregion

        #region 标题大小
        /// <summary>
        /// 标题大小
        /// </summary>
        [ObservableProperty]
        private double  titleFontSize;
        #endregion

        #region 图标key
        /// <summary>
        /// 图标key
        /// </summary>
        [ObservableProperty]
        private string titleGeometryKey;
        #endregion

        #region 图标方位
        /// <summary>
        /// 图标方位
        /// </summary>
        [ObservableProperty]
        private Dock titleIconDock;
        #endregion

        #region 文本对齐方式
        /// <summary>
        /// 文本对齐方式
        /// </summary>
        [ObservableProperty]
        private TextAlignment textAlignment;
        #endregion

        #region 智能间距
        /// <summary>
        /// 智能间距
        /// </summary>
        [ObservableProperty]
        private double intervalValue = 8;
        #endregion

        #region 标题水平对齐方式
        /// <summary>
        /// 标题水平对齐方式
        /// </summary>
        [ObservableProperty]
        private HorizontalAlignment titleHorizontalAlignment;
        #endregion
    }
}
