namespace PrefabComponent.Model.HorizontalBar;

/// <summary>
/// One bar of a rightward bar chart.
/// </summary>
public class RightwardBarItemModel : BaseHorizontalBarItemModel
{
}
