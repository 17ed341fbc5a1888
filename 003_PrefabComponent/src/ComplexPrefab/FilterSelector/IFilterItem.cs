namespace PrefabComponent.ComplexPrefab.FilterSelector
{
    /// <summary>
    /// An entry of the input filter selector: its text and search key.
    /// </summary>
    public interface IFilterItem
    {
        string DisplayText { get; set; }
        string SearchKey { get; set; }
    }
}
