namespace PrefabComponent.Interface
{
    /// <summary>
    /// Marks an item that a chart series can take as data.
    /// </summary>
    public interface ISeriesData
    {
    }
}
