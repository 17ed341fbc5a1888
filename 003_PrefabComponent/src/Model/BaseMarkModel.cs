/*
 * Keeps a mark's display settings as observable state. The toolkit's ObservableProperty attribute
 * turns each field into a generated public property that raises change notification when it is
 * set, which is why the class must be partial.
 */
using Privotec.UI;
using PrefabComponent.Base;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm;
using CommunityToolkit.Mvvm.ComponentModel;

namespace PrefabComponent.Model;

public partial class BaseMarkModel : BaseModel
{
    #region ObservablePrpperties
    [ObservableProperty]
    string backgroundKey = BrushKeys.C1;
    [ObservableProperty]
    string? backImageKey;

    /// <summary>
    /// The maximum sizes start at positive infinity, so no cap applies until one is assigned;
    /// height and width start as NaN rather than zero.
    /// </summary>
    [ObservableProperty]

    double maxHeight = double.PositiveInfinity;
    [ObservableProperty]

    double maxWidth = double.PositiveInfinity;
    [ObservableProperty]

    double height = double.NaN;
    [ObservableProperty]
    double width = double.NaN;
    [ObservableProperty]
    double radiusCornerValue;
    [ObservableProperty]
    double paddingValue;
    [ObservableProperty]
    int blurRadius = 5;

    /// <summary>
    /// 这里的放大是以百分数形式表示的，
    /// </summary>
    [ObservableProperty]
    double magnification = 0.25;
    [ObservableProperty]
    string blurBackgroundKey = BrushKeys.C1;

    #endregion
    #region Commands

    #endregion


}
