/*
 * Each subscription keeps its delegate, optional filter, thread option and the synchronization
 * context that was current when it subscribed, all in one list that is only touched under its own
 * lock. Every Subscribe overload forwards to the four-argument one. Publish copies the list under
 * the lock, then filters and dispatches each subscription outside it. Unsubscribe and Contains
 * find subscriptions by delegate equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Privotec.EventAggragetor
{
    /// <summary>
    /// An event with a payload: subscribers are held until they unsubscribe and are called on
    /// their chosen thread with each published payload that passes their filter.
    /// </summary>
    public class PubSubEvent<TPayload>
    {
        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        /// <summary>
        /// This overload and the ones below forward to the four-argument Subscribe, filling in
        /// PublisherThread, false and a null filter for whatever they leave out.
        /// </summary>
        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            return Subscribe(action, ThreadOption.PublisherThread, false, null);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action, bool keepSubscriberReferenceAlive)
        {
            return Subscribe(action, ThreadOption.PublisherThread, keepSubscriberReferenceAlive, null);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action, Predicate<TPayload> filter)
        {
            return Subscribe(action, ThreadOption.PublisherThread, false, filter);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption)
        {
            return Subscribe(action, threadOption, false, null);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
        {
            return Subscribe(action, threadOption, keepSubscriberReferenceAlive, null);
        }

        /// <summary>
        /// The subscriber is held strongly either way; Unsubscribe releases it.
        /// </summary>
        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Predicate<TPayload> filter)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }
            // The context is captured here, on the subscribing thread. A UIThread subscription
            // made where SynchronizationContext.Current is null is later called on the publishing
            // thread instead.
            var subscription = new Subscription
            {
                Action = action,
                ThreadOption = threadOption,
                Filter = filter,
                Context = SynchronizationContext.Current
            };
            lock (_subscriptions)
            {
                _subscriptions.Add(subscription);
            }
            return new SubscriptionToken();
        }

        /// <summary>
        /// Removes every subscription of this delegate.
        /// </summary>
        public void Unsubscribe(Action<TPayload> subscriber)
        {
            lock (_subscriptions)
            {
                // Delegates compare by target and method, so a new lambda with the same body
                // matches nothing. The same delegate subscribed twice has two entries, and both
                // are removed.
                _subscriptions.RemoveAll(s => s.Action == subscriber);
            }
        }

        public bool Contains(Action<TPayload> subscriber)
        {
            lock (_subscriptions)
            {
                return _subscriptions.Any(s => s.Action == subscriber);
            }
        }

        public void Publish(TPayload payload)
        {
            Subscription[] current;
            lock (_subscriptions)
            {
                // Because Publish works on this snapshot, a callback may subscribe or unsubscribe
                // without disturbing the loop. A subscriber removed during a publish still gets
                // that payload.
                current = _subscriptions.ToArray();
            }
            foreach (var subscription in current)
            {
                // The filter runs on the publishing thread before any dispatch, and a null filter
                // lets every payload through.
                if (subscription.Filter != null && !subscription.Filter(payload))
                {
                    continue;
                }
                var action = subscription.Action;
                switch (subscription.ThreadOption)
                {
                    case ThreadOption.UIThread when subscription.Context != null:
                        subscription.Context.Post(_ => action(payload), null);
                        break;
                    case ThreadOption.BackgroundThread:
                        Task.Run(() => action(payload));
                        break;
                    // This case covers PublisherThread, and UIThread with no captured context. An
                    // exception thrown here leaves Publish, so the subscribers after it in the
                    // snapshot are not called.
                    default:
                        action(payload);
                        break;
                }
            }
        }

        /// <summary>
        /// Its fields are set once in Subscribe and are not changed afterwards.
        /// </summary>
        private class Subscription
        {
            public Action<TPayload> Action;
            public ThreadOption ThreadOption;
            public Predicate<TPayload> Filter;
            public SynchronizationContext Context;
        }
    }
}
