/*
 * Keeps the settings of a content box mask and of its button as observable state. Each field
 * becomes a toolkit-generated public property that raises change notification when it is set. The
 * box settings and the button settings are independent values, so setting one never changes
 * another.
 */
using Privotec.UI;
using System.Windows;
using System.Windows.Controls;
using PrefabComponent.Base;
using Privotec.UI.Attach;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm;
using CommunityToolkit.Mvvm.ComponentModel;

namespace PrefabComponent.Model;

public partial class ContentBoxMaskModel : BaseModel
{
    #region ObservableProeprty
    [ObservableProperty]
    Dock btnDock;
    [ObservableProperty]
    WidgetSize btnWidgetSize;
    [ObservableProperty]
    HorizontalAlignment btnHorizontalAlignment;

    [ObservableProperty]
    string btnTextKey;
    [ObservableProperty]
    CornerRadius btnCornerRadius;
    [ObservableProperty]
    string btnForegroundKey;
    [ObservableProperty]
    string btnGeometryKey;
    /// <summary>
    /// 图标的位置。
    /// </summary>
    [ObservableProperty]
    Dock btnGeometryDock;
    /// <summary>
    /// The box's padding and corner radius are single doubles, unlike the button's CornerRadius and
    /// Thickness, which can differ per corner or side.
    /// </summary>
    [ObservableProperty]
    double padding;
    /// <summary>
    /// 四周的圆角。
    /// </summary>
    [ObservableProperty]
    double cornerRadius;
    [ObservableProperty]
    Thickness btnMargin;

    #endregion
    #region Commands
    #endregion
}
