namespace Privotec.EventAggragetor.Abstraction
{
    /// <summary>
    /// Hands out one shared event object per event type, through which publishers and subscribers
    /// meet without knowing each other.
    /// </summary>
    public interface IEventAggregator
    {
        TEvent GetEvent<TEvent>() where TEvent : class, new();
    }
}
