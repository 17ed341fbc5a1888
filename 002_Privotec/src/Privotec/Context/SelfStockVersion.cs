namespace Privotec.Context
{
    /// <summary>
    /// A saved version of the watch list (the host keeps no versions yet).
    /// </summary>
    public class SelfStockVersion
    {
    }
}
