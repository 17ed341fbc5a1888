namespace Privotec.Context
{
    /// <summary>
    /// Holder of the business services.
    /// </summary>
    public interface IAppBusiness : IPrivotecInterface
    {
    }
}
