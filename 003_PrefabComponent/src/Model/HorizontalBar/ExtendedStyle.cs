using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;

namespace PrefabComponent.Model.HorizontalBar;

/// <summary>
/// Title row style of a bidirectional bar chart: whether it shows and the brush keys of its two sides.
/// </summary>
public partial class ExtendedStyle : BaseModel
{
    [ObservableProperty]
    private bool isShowTitle;

    [ObservableProperty]
    private string leftTitleColorKey = string.Empty;

    [ObservableProperty]
    private string leftValueColorKey = string.Empty;

    [ObservableProperty]
    private string rightTitleColorKey = string.Empty;

    [ObservableProperty]
    private string rightValueColorKey = string.Empty;
}
