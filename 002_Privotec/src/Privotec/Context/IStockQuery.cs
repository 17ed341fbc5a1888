namespace Privotec.Context
{
    /// <summary>
    /// Searches securities by a code or name prefix.
    /// </summary>
    public interface IStockQuery : IPrivotecInterface
    {
    }
}
