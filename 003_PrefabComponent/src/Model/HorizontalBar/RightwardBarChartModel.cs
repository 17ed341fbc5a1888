using PrefabComponent.Base;

namespace PrefabComponent.Model.HorizontalBar;

/// <summary>
/// Bars of a rightward bar chart.
/// </summary>
public class RightwardBarChartModel : BaseModel
{
    public BulkObservableCollection<RightwardBarItemModel> ChartData { get; set; } = new();
}
