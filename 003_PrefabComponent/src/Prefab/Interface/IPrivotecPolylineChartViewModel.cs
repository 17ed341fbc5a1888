namespace PrefabComponent.Prefab.Interface
{
    /// <summary>
    /// A line chart over two linear axes ("x", "y") with a default line series.
    /// </summary>
    public interface IPrivotecPolylineChartViewModel
    {
    }
}
