namespace PrefabComponent.Business
{
    /// <summary>
    /// A column header of a JSON table reply (StockChanceData, the merger rank list); no member of it is read.
    /// </summary>
    public class HeaderItem
    {
    }
}
