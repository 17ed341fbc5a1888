namespace Privotec.Context.Tools
{
    /// <summary>
    /// A service slot of the context; nothing in this library implements it, so GetInterface returns null.
    /// </summary>
    public interface IObjectHelper : IPrivotecInterface
    {
    }
}
