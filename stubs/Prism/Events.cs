// Stand-in for Prism.Events (Prism is not served here): the event aggregator, PubSubEvent<T> and thread options.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Prism.Events
{
    public enum ThreadOption { PublisherThread, UIThread, BackgroundThread }

    public sealed class SubscriptionToken
    {
    }

    public abstract class EventBase
    {
        internal SynchronizationContext SynchronizationContext { get; set; }
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        private sealed class Subscription
        {
            public SubscriptionToken Token;
            public ThreadOption Option;
            public WeakReference Target;
            public MethodInfo Method;
            public Action<TPayload> StaticAction;

            public Action<TPayload> GetAction()
            {
                if (StaticAction != null) return StaticAction;
                object target = Target.Target;
                return target == null ? null : (Action<TPayload>)Delegate.CreateDelegate(typeof(Action<TPayload>), target, Method);
            }
        }

        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            return Subscribe(action, ThreadOption.PublisherThread);
        }

        /// <summary>The subscriber is held weakly: once its target is collected it hears nothing more.</summary>
        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));
            var subscription = new Subscription { Token = new SubscriptionToken(), Option = threadOption, Method = action.Method };
            if (action.Target == null) subscription.StaticAction = action;
            else subscription.Target = new WeakReference(action.Target);
            lock (_subscriptions) _subscriptions.Add(subscription);
            return subscription.Token;
        }

        public void Unsubscribe(Action<TPayload> subscriber)
        {
            // This stub removes every subscription with the same method and target, where Prism's
            // PubSubEvent removes only the first one that matches.
            lock (_subscriptions)
                _subscriptions.RemoveAll(s => s.Method == subscriber.Method &&
                    (s.StaticAction != null ? s.StaticAction.Target == subscriber.Target : s.Target.Target == subscriber.Target));
        }

        public void Unsubscribe(SubscriptionToken token)
        {
            lock (_subscriptions) _subscriptions.RemoveAll(s => s.Token == token);
        }

        public void Publish(TPayload payload)
        {
            List<Tuple<Action<TPayload>, ThreadOption>> live = new List<Tuple<Action<TPayload>, ThreadOption>>();
            lock (_subscriptions)
            {
                foreach (var s in _subscriptions.ToList())
                {
                    var action = s.GetAction();
                    if (action == null) _subscriptions.Remove(s);
                    else live.Add(Tuple.Create(action, s.Option));
                }
            }
            foreach (var entry in live)
            {
                var action = entry.Item1;
                switch (entry.Item2)
                {
                    case ThreadOption.BackgroundThread:
                        Task.Run(() => action(payload));
                        break;
                    case ThreadOption.UIThread:
                        // With no SynchronizationContext, a UIThread subscriber runs on the
                        // publisher's thread in this stub. Prism instead refuses such a
                        // subscription when it is made, throwing InvalidOperationException because
                        // the aggregator was not built on the UI thread.
                        if (SynchronizationContext != null) SynchronizationContext.Post(_ => action(payload), null);
                        else action(payload);
                        break;
                    default:
                        action(payload);
                        break;
                }
            }
        }
    }

    public class EventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();
        private readonly SynchronizationContext _uiContext = SynchronizationContext.Current;

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out EventBase existing))
                {
                    existing = new TEventType { SynchronizationContext = _uiContext };
                    _events[typeof(TEventType)] = existing;
                }
                return (TEventType)existing;
            }
        }
    }
}
