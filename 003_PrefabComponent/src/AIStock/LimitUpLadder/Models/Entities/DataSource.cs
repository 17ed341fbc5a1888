namespace PrefabComponent.AIStock.LimitUpLadder.Models.Entities
{
    /// <summary>
    /// Which reply a parsed field is read from: the realtime or the sort reply.
    /// </summary>
    public enum DataSource
    {
        Realtime,
        Sort
    }
}
