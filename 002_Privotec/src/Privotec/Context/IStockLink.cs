namespace Privotec.Context
{
    /// <summary>
    /// Key/value links of a stock-link section, from the host.
    /// </summary>
    public interface IStockLink : IPrivotecInterface
    {
    }
}
