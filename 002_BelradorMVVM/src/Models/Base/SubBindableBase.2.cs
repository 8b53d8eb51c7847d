/*
 * Subscribes the derived class's OnChangeCallBack to the Prism event TEvent, on a background
 * thread unless another ThreadOption is given. The token from Subscribe is kept so that
 * UnsubscribeFromEventAggregator can remove exactly that subscription. Only an explicit Dispose
 * unsubscribes; the finalizer just marks the object disposed.
 */
using Belrador.MVVM.Events;
using Prism.Events;
using System;

namespace Belrador.MVVM.Models.Base
{
    public abstract class SubBindableBase<TEvent, TEventArgs> : EventAggregatorBindableBase, IDisposable
        where TEvent : PubSubEvent<TEventArgs>, new()
        where TEventArgs : EventArgs, new()
    {
        #region fields

        // To detect redundant calls
        private bool _Disposed = false;

        #endregion

        #region Ctor

        public SubBindableBase(EventAggregator eventAggregator, bool autoSubscribe = true)
           : this(eventAggregator, ThreadOption.BackgroundThread, autoSubscribe)
        {
        }

        public SubBindableBase(EventAggregator eventAggregator, ThreadOption threadOption, bool autoSubscribe = true)
            : base(eventAggregator)
        {
            // This runs inside the base constructor, before the derived constructor body; with
            // autoSubscribe false, the derived class calls SubscribeToEventAggregator itself.
            if (autoSubscribe)
                SubscribeToEventAggregator(threadOption);
        }

        #endregion

        #region Properties

        protected SubscriptionToken SubscriptionToken { get; private set; }

        #endregion

        #region Methods

        protected abstract void OnChangeCallBack(TEventArgs e);

        protected virtual void SubscribeToEventAggregator(ThreadOption threadOption = ThreadOption.BackgroundThread)
        {
            // With a null aggregator nothing is subscribed and SubscriptionToken stays null; a
            // second call overwrites the stored token.
            if (EventAggregator != null)
                SubscriptionToken = EventAggregator.GetEvent<TEvent>().Subscribe(OnChangeCallBack, threadOption);
        }

        protected virtual void UnsubscribeFromEventAggregator()
        {
            // Does nothing when nothing was ever subscribed, for example with a null aggregator or
            // autoSubscribe false.
            if (EventAggregator != null && SubscriptionToken != null)
                EventAggregator.GetEvent<TEvent>().Unsubscribe(SubscriptionToken);
        }

        #region IDisposable

        // This code added to correctly implement the disposable pattern.
        ~SubBindableBase()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_Disposed)
                return;

            // Unsubscribes only on explicit Dispose; repeated calls stop at the _Disposed check.
            if (disposing)
            {
                UnsubscribeFromEventAggregator();
            }

            _Disposed = true;
        }

        #endregion

        #endregion
    }
}
