namespace PrefabComponent.Model
{
    /// <summary>
    /// How the values of a chart series are formatted.
    /// </summary>
    public enum DataFormat
    {
        Integer,
        Percentage
    }
}
