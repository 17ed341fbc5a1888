namespace Privotec.Context
{
    /// <summary>
    /// Marks a service that the interface factory can hand out.
    /// </summary>
    public interface IPrivotecInterface
    {
    }
}
