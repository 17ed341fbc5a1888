using CommunityToolkit.Mvvm.ComponentModel;
using Privotec.UI;
using PrefabComponent.Base;
using System.Windows;

namespace PrefabComponent.Model
{
    public partial class ContentBoxContentModel : BaseModel
    {
        #region 文本内容
        /// <summary>
        /// 文本内容
        /// </summary>
        [ObservableProperty]
        private string contentText= string.Empty;
        #endregion

        #region 文本颜色
        /// <summary>
        /// 文本前景色
        /// </summary>
        [ObservableProperty]
        private string contentForegroundKey = BrushKeys.C1;
        #endregion

        #region 文本大小
        /// <summary>
        /// 文本大小
        /// </summary>
        [ObservableProperty]
        private double contentFontSize;
        #endregion

        #region 文本对齐方式
        /// <summary>
        /// 文本对齐方式
        /// </summary>
        [ObservableProperty]
        private TextAlignment contentTextAlignment ;
        #endregion

        #region 文本粗细
        /// <summary>
        /// 文本粗细
        /// </summary>
        [ObservableProperty]
        private int contentFontWeight;
        #endregion

    }
}
