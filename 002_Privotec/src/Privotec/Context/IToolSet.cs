namespace Privotec.Context
{
    /// <summary>
    /// Holder of the tool services.
    /// </summary>
    public interface IToolSet : IPrivotecInterface
    {
        Tools.IXmlHelper XmlHelper { get; }
    }
}
