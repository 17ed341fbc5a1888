using System;
using System.Collections.Generic;
using Privotec.EventAggragetor.Abstraction;

namespace Privotec.EventAggragetor
{
    /// <summary>
    /// Creates each event type on first request and returns that same instance afterwards.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, object> _events = new Dictionary<Type, object>();

        public TEvent GetEvent<TEvent>() where TEvent : class, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEvent), out var found))
                {
                    found = new TEvent();
                    _events[typeof(TEvent)] = found;
                }
                return (TEvent)found;
            }
        }
    }
}
