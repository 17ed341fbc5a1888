using PrefabComponent.Base;

namespace PrefabComponent.Model.HorizontalBar;

/// <summary>
/// Bars of a leftward bar chart, shown in one column.
/// </summary>
public class OneColumnCardModel : BaseModel
{
    public BulkObservableCollection<LeftwardBarItemModel> ChartData { get; set; } = new();
}
