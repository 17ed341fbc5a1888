namespace Privotec.Context
{
    /// <summary>
    /// Holder of the watch-list, block and stock helper services.
    /// </summary>
    public interface IMiscHelper : IPrivotecInterface
    {
    }
}
