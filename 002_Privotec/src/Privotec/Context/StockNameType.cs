namespace Privotec.Context
{
    /// <summary>
    /// Kind of name asked of the stock-name cache.
    /// </summary>
    public enum StockNameType
    {
        Default
    }
}
