namespace PrefabComponent.Plugin.Interface
{
    /// <summary>
    /// A plug-in whose data feed the window starts when it shows and stops when it hides.
    /// </summary>
    public interface IDataFeedControl
    {
        void StartDataFeed();

        void StopDataFeed();
    }
}
