using CommunityToolkit.Mvvm.ComponentModel;
using Privotec.UI.Attach;
using PrefabComponent.Base;
using System.Windows.Controls;

namespace PrefabComponent.Model
{
    public partial class TextMessageBoxModel : BaseContentBoxModel
    {
        #region 按钮方位
        /// <summary>
        /// 按钮方位
        /// </summary>
        [ObservableProperty]
        private Dock btnDock;
        #endregion

        #region 按钮颜色
        /// <summary>
        /// 按钮前景色
        /// </summary>
        [ObservableProperty]
        private string btnForegroundKey;
        #endregion

        #region 按钮大小
        /// <summary>
        /// 按钮大小
        /// </summary>
        [ObservableProperty]
        private WidgetSize btnWidgetSize;
        #endregion

        #region 按钮位置
        /// <summary>
        /// 按钮水平对齐方式
        /// </summary>
        [ObservableProperty]
        private System.Windows.HorizontalAlignment btnHorizontalAlignment;
        #endregion

        #region 按钮文本
        /// <summary>
        /// 按钮文本
        /// </summary>
        [ObservableProperty]
        private string btnTextKey;
        #endregion
    }
}
