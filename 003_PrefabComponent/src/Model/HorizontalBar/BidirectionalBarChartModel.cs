/*
 * Bindable models for a chart whose bars extend left and right, holding its title texts, side
 * values, title style and bar items.
 */
using PrefabComponent.Base;
using CommunityToolkit.Mvvm.ComponentModel;

namespace PrefabComponent.Model.HorizontalBar;

public partial class BidirectionalBarChartModel : BaseModel
{
    [ObservableProperty]
    private ExtendedModel titleModel = new();

    [ObservableProperty]
    public ExtendedStyle titleStyle = new ExtendedStyle();

    /// <summary>
    /// A plain auto-property, so replacing the whole collection raises no property-changed
    /// notification, unlike the generated properties.
    /// </summary>
    public BulkObservableCollection<BidirectionalBarItemModel> ChartData { get; set; } = new();
}

public partial class ExtendedModel : BaseModel
{
    [ObservableProperty]
    private string leftTitle = string.Empty;

    [ObservableProperty]
    private string rightTitle = string.Empty;

    [ObservableProperty]
    private string centerTitle = string.Empty;

    [ObservableProperty]
    private string leftValue = string.Empty;

    [ObservableProperty]
    private string rightValue = string.Empty;
}
