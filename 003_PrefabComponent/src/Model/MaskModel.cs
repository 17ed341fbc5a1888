/*
 * Observable settings for a mask's button and tip. The toolkit generates a public change-notifying
 * property from each private field, for example BtnDock from btnDock.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Privotec.UI.Attach;
using System.Windows;
using System.Windows.Controls;
using Privotec.UI;
using PrefabComponent.Base;

namespace PrefabComponent.Model
{
    public partial class MaskModel : BaseModel
    {
        /// <summary>
        /// 按钮位置
        /// </summary>
        [ObservableProperty]
        private Dock btnDock;

        [ObservableProperty]
        private WidgetSize btnSize;

        [ObservableProperty]
        private HorizontalAlignment btnHorizontalAlignment;

        [ObservableProperty]
        private string btnTextKey;

        [ObservableProperty]
        private double btnMinWidth;

        [ObservableProperty]
        private double btnMinHeight;

        [ObservableProperty]
        private double btnCornerRadius;

        /// <summary>
        /// Defaults to NaN rather than 0. If bound to a WPF Width, NaN means the width is sized to
        /// its content.
        /// </summary>
        [ObservableProperty]
        private double tipWidth = double.NaN;
    }
}
