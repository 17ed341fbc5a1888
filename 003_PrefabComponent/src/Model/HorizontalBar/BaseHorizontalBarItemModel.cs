/*
 * Holds the bindable state of one horizontal bar item: its stacked segments, legend and display
 * text, a style object, and caller-supplied delegates for hover tips and value formatting. Each
 * annotated private field becomes a public property with change notification through the MVVM
 * toolkit's source generator.
 */
using System;
using System.Collections.Generic;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Windows.Threading;
using System.Timers;
using System.Windows;
using System.Collections.Generic;
using PrefabComponent.UI;
using CommunityToolkit.Mvvm.Input;
using PrefabComponent.Base;
using System.Windows.Controls;

namespace PrefabComponent.Model.HorizontalBar;

public partial class BaseHorizontalBarItemModel : BaseModel
{
    [ObservableProperty]
    private List<HorizontalBarItemModel> stackedData = new();

    [ObservableProperty]
    private string legendName = string.Empty;

    [ObservableProperty]
    private string displayValue = string.Empty;
    [ObservableProperty]
    private HorizontalBarItemStyle itemStyle = new HorizontalBarItemStyle();
    /// <summary>
    /// Has no default, so it stays null until a caller assigns a tip builder.
    /// </summary>
    [ObservableProperty]
    private Func<HorizontalBarItem, StackPanel> getHoverTips;
    [ObservableProperty]
    private Func<double, string> formatDisplayValue;
    [ObservableProperty]
    private string displayValueColor;
    [ObservableProperty]
    private double showCornerMiniWidth;
}
