using CommunityToolkit.Mvvm.ComponentModel;
using Privotec.UI;
using PrefabComponent.Base;
using System.Windows;

namespace PrefabComponent.Model
{
    public partial class BaseContentBoxModel: BaseModel
    {
        #region 背景色
        /// <summary>
        /// 背景色Key
        /// </summary>
        [ObservableProperty]
        private string backgroundKey = BrushKeys.F1;
        #endregion

        #region 背景图片
        /// <summary>
        /// 背景图片Key
        /// </summary>
        [ObservableProperty]
        private string backImageKey;
        #endregion

        #region 最大高度
        /// <summary>
        /// 最大高度
        /// </summary>
        [ObservableProperty]
        private double maxHeight = double.PositiveInfinity;
        #endregion

        #region 最大宽度
        /// <summary>
        /// 最大宽度
        /// </summary>
        [ObservableProperty]
        private double maxWidth = double.PositiveInfinity;
        #endregion

        #region 高度
        /// <summary>
        /// 高度
        /// </summary>
        [ObservableProperty]
        private double height = double.NaN;
        #endregion

        #region 宽度
        /// <summary>
        /// 宽度
        /// </summary>
        [ObservableProperty]
        private double width = double.NaN;
        #endregion

        #region 边角弧度
        /// <summary>
        /// 边角弧度
        /// </summary>
        [ObservableProperty]
        private double radiusCornerValue;
        #endregion

        #region 边距
        /// <summary>
        /// 边距
        /// </summary>
        [ObservableProperty]
        private Thickness paddingValue;
        #endregion
    }
}
