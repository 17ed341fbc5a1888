namespace PrefabComponent.Plugin.Interface
{
    /// <summary>
    /// A message that plug-ins of one group send to each other.
    /// </summary>
    public interface IPluginMessage
    {
    }
}
