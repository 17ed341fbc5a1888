namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// Called with the tag of a title-bar tag that was checked.
    /// </summary>
    public delegate void PluginTagChecked(object tag);
}
