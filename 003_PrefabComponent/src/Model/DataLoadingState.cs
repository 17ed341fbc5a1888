namespace PrefabComponent.Model
{
    /// <summary>
    /// State of a chart data request.
    /// </summary>
    public enum DataLoadingState
    {
        Loading,
        Success,
        Error
    }
}
