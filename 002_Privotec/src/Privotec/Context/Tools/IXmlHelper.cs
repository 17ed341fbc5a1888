using System.Xml;

namespace Privotec.Context.Tools
{
    /// <summary>
    /// A service slot of the context: loads the XML files of the terminal's config folders. Nothing
    /// in this library implements it, so GetInterface returns null.
    /// </summary>
    public interface IXmlHelper : IPrivotecInterface
    {
        XmlDocument LoadXml(string directory, string fileName);
    }
}
