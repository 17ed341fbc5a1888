/*
 * Provides one process-wide event aggregator plus extension methods that let callers publish and
 * subscribe by payload type alone. Each method fetches PubSubEvent<TPayload> from the aggregator,
 * so the payload's type acts as the channel: publishing an InEditEvent instance reaches only
 * handlers subscribed with Action<InEditEvent>. The Subscribe overloads pass thread option,
 * reference retention and filter arguments through unchanged and return the event's own token,
 * which callers keep for later removal.
 */
#region

using System;
using Privotec.EventAggragetor;
using Privotec.EventAggragetor.Abstraction;

#endregion

namespace PrefabComponent.Util.Event;

public static class AggregatorInstance
{
    /// <summary>
    /// Created once, when the class is first used; the extensions take any IEventAggregator, so
    /// they work on other instances too.
    /// </summary>
    public static IEventAggregator EventAggregator { get; } = new EventAggregator();
}

public static class IEventAggregatorExtension
{
    /// <summary>
    ///     判断指定的事件类型 TPayload 的订阅者集合中是否包含特定的订阅者方法。
    /// </summary>
    /// <typeparam name="TPayload">事件载荷的类型。</typeparam>
    /// <param name="eventAggregator">事件聚合器。</param>
    /// <param name="subscriber">要检查的订阅者方法。</param>
    /// <returns>如果订阅者集合中包含指定的订阅者方法，则返回 true；否则返回 false。</returns>
    public static bool Contains<TPayload>(this IEventAggregator eventAggregator, Action<TPayload> subscriber)
    {
        return eventAggregator.GetEvent<PubSubEvent<TPayload>>().Contains(subscriber);
    }

    public static void Publisher<TPayload>(this IEventAggregator eventAggregator, TPayload value)
    {
        // Only this method applies ?. to the fetched event, so a null event is skipped here, while
        // the other methods call it directly.
        eventAggregator.GetEvent<PubSubEvent<TPayload>>()?.Publish(value);
    }

    /// <summary>
    /// Passes the action alone, so thread, retention and filter take the defaults of
    /// PubSubEvent.Subscribe.
    /// </summary>
    public static SubscriptionToken Subscribe<TPayload>(this IEventAggregator eventAggregator, Action<TPayload> action)
    {
        return eventAggregator.GetEvent<PubSubEvent<TPayload>>().Subscribe(action);
    }

    public static SubscriptionToken Subscribe<TPayload>(this IEventAggregator eventAggregator, Action<TPayload> action,
        bool keepSubscriberReferenceAlive)
    {
        return eventAggregator.GetEvent<PubSubEvent<TPayload>>().Subscribe(action, keepSubscriberReferenceAlive);
    }

    public static SubscriptionToken Subscribe<TPayload>(this IEventAggregator eventAggregator, Action<TPayload> action,
        Predicate<TPayload> filter)
    {
        return eventAggregator.GetEvent<PubSubEvent<TPayload>>().Subscribe(action, filter);
    }

    public static SubscriptionToken Subscribe<TPayload>(this IEventAggregator eventAggregator, Action<TPayload> action,
        ThreadOption threadOption)
    {
        return eventAggregator.GetEvent<PubSubEvent<TPayload>>().Subscribe(action, threadOption);
    }

    public static SubscriptionToken Subscribe<TPayload>(this IEventAggregator eventAggregator, Action<TPayload> action,
        ThreadOption threadOption, bool keepSubscriberReferenceAlive)
    {
        return eventAggregator.GetEvent<PubSubEvent<TPayload>>().Subscribe(action, threadOption,
            keepSubscriberReferenceAlive);
    }

    public static SubscriptionToken Subscribe<TPayload>(this IEventAggregator eventAggregator, Action<TPayload> action,
        ThreadOption threadOption, bool keepSubscriberReferenceAlive, Predicate<TPayload> filter)
    {
        return eventAggregator.GetEvent<PubSubEvent<TPayload>>().Subscribe(action, threadOption,
            keepSubscriberReferenceAlive, filter);
    }


    public static void Unsubscribe<TPayload>(this IEventAggregator eventAggregator, Action<TPayload> subscriber)
    {
        eventAggregator.GetEvent<PubSubEvent<TPayload>>().Unsubscribe(subscriber);
    }
}
