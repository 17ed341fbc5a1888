using Privotec.UI.Tools;

namespace PrefabComponent.Util.Tools.Converter
{
    /// <summary>
    /// Turns a resource key into the theme resource of that key (null when there is none).
    /// </summary>
    public class ResourceKeyToResourceConverter : ResourceKeyConverter
    {
    }
}
