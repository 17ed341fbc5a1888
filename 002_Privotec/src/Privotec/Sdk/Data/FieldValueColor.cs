namespace Privotec.Sdk.Data
{
    /// <summary>
    /// Colour rule of a field value.
    /// </summary>
    public enum FieldValueColor
    {
        Default,
        Comment,
        Raise,
        Fall,
        Notify,
        StockCode
    }
}
