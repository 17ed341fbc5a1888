namespace Privotec.Context
{
    /// <summary>
    /// HTTP requests for the panels.
    /// </summary>
    public interface IPrivotecHttp : IPrivotecInterface
    {
    }
}
