/*
 * Visual settings for horizontal bars, each exposed as a generated observable property so bound
 * views update when a value changes.
 */
using PrefabComponent.Base;
using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.UI;

namespace PrefabComponent.Model.HorizontalBar;

public partial class HorizontalBarItemStyle : BaseModel
{
    [ObservableProperty]
    private double zoom = 1;

    /// <summary>
    /// Bar-value and total-value labels both start off, while tips start on.
    /// </summary>
    [ObservableProperty]
    private bool isShowBarValue;

    [ObservableProperty]
    private bool isShowTotalValue;

    /// <summary>
    /// Left unset, so it holds BarDirection's zero value.
    /// </summary>
    [ObservableProperty]
    private BarDirection direction;

    [ObservableProperty]
    private int cornerRadius = 5;

    [ObservableProperty]
    private int childPadding = 2;

    [ObservableProperty]
    private int textPadding = 5;

    [ObservableProperty]
    private int textSize = 12;

    [ObservableProperty]
    private double minBarWidth = 30;

    [ObservableProperty]
    private double barHeight = 20;

    [ObservableProperty]
    private string valueFormatter = string.Empty;

    [ObservableProperty]
    private bool isShowTips = true;

    [ObservableProperty]
    private int barType = 0;
}
