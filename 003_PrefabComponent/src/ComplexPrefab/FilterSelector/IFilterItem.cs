namespace PrefabComponent.ComplexPrefab.FilterSelector
{
    /// <summary>
    /// An entry of the input filter selector: its text, search key, value and match rule.
    /// </summary>
    public interface IFilterItem
    {
        string DisplayText { get; set; }
        string SearchKey { get; set; }
        object Value { get; }
        bool MatchesFilter(string filterText);
    }
}
