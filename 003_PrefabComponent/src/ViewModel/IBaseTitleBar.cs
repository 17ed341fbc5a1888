namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// A title bar with the plug-in's title.
    /// </summary>
    public interface IBaseTitleBar
    {
        void SetTitle(string Title);
    }
}
