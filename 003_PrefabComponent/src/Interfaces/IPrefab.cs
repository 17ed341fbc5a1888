namespace PrefabComponent.Interfaces
{
    /// <summary>
    /// A building block that can be started and stopped.
    /// </summary>
    public interface IPrefab
    {
        void Start();

        void Stop();
    }
}
