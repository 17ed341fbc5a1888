namespace PrefabComponent.Plugin.Interface
{
    /// <summary>
    /// The settings text of one plug-in instance, kept by the host.
    /// </summary>
    public interface IPluginSetting
    {
        string PluginSetting { get; set; }
    }
}
