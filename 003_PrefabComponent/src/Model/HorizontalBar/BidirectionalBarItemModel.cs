using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;

namespace PrefabComponent.Model.HorizontalBar;

/// <summary>
/// One row of a bidirectional bar chart: a name with a bar to each side.
/// </summary>
public partial class BidirectionalBarItemModel : BaseModel
{
    [ObservableProperty]
    private string dataName = string.Empty;

    [ObservableProperty]
    private BaseHorizontalBarItemModel leftChartData = new();

    [ObservableProperty]
    private BaseHorizontalBarItemModel rightChartData = new();
}
