namespace PrefabComponent.Business
{
    /// <summary>
    /// One point of a merger item's quote trend; no member of it is read.
    /// </summary>
    internal class QuoteTrendItem
    {
    }
}
