namespace PrefabComponent.Model.HorizontalBar;

/// <summary>
/// One bar of a leftward bar chart.
/// </summary>
public class LeftwardBarItemModel : BaseHorizontalBarItemModel
{
}
