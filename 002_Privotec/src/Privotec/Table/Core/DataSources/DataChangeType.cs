namespace Privotec.Table.Core.DataSources
{
    /// <summary>
    /// Reset: the rows are new (the table goes back to the top); Update: values of rows changed.
    /// </summary>
    public enum DataChangeType
    {
        Reset,
        Update,
    }
}
