/*
 * Base view model that subscribes OnChangeCallBack to one Prism event and unsubscribes on Dispose.
 * Subscribing either happens in the constructor or is deferred, with autoSubscribe false, so that
 * a derived class can set its own state first and then call SubscribeToEventAggregator itself. The
 * SubscriptionToken returned by Subscribe is what Unsubscribe later needs.
 */
using System;
using Prism.Events;

namespace Belrador.MVVM.ViewModels.Base
{
    /// <summary>
    /// A view model subscribed to one event (as SubBindableBase&lt;TEvent, TEventArgs&gt;). The
    /// default thread option is BackgroundThread.
    /// </summary>
    public abstract class SubViewModelBase<TEvent, TEventArgs> : BelradorViewModelBase, IDisposable
        where TEvent : PubSubEvent<TEventArgs>, new()
        where TEventArgs : EventArgs, new()
    {
        #region fields
        private bool _Disposed = false;
        #endregion

        #region Ctor
        /// <summary>
        /// With BackgroundThread, Prism runs OnChangeCallBack on a thread-pool thread, so callbacks
        /// that update UI-bound state run off the UI thread.
        /// </summary>
        public SubViewModelBase(EventAggregator eventAggregator, bool autoSubscribe = true)
           : this(eventAggregator, ThreadOption.BackgroundThread, autoSubscribe)
        {
        }

        public SubViewModelBase(EventAggregator eventAggregator, ThreadOption threadOption, bool autoSubscribe = true)
            : base(eventAggregator)
        {
            // When false, no subscription exists until a derived class calls
            // SubscribeToEventAggregator.
            if (autoSubscribe)
                SubscribeToEventAggregator(threadOption);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Stays null when there was no aggregator or subscribing was never done;
        /// UnsubscribeFromEventAggregator then does nothing.
        /// </summary>
        protected SubscriptionToken SubscriptionToken { get; private set; }
        #endregion

        #region Methods
        protected abstract void OnChangeCallBack(TEventArgs e);

        protected virtual void SubscribeToEventAggregator(ThreadOption threadOption = ThreadOption.BackgroundThread)
        {
            // Without an aggregator, this instance stays unsubscribed and the token is left as it
            // was.
            if (EventAggregator != null)
                SubscriptionToken = EventAggregator.GetEvent<TEvent>().Subscribe(OnChangeCallBack, threadOption);
        }

        protected virtual void UnsubscribeFromEventAggregator()
        {
            if (EventAggregator != null && SubscriptionToken != null)
                EventAggregator.GetEvent<TEvent>().Unsubscribe(SubscriptionToken);
        }

        #region IDisposable
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Unsubscribing happens only on an explicit Dispose. _Disposed is set in both cases, so
        /// later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_Disposed)
                return;

            if (disposing)
                UnsubscribeFromEventAggregator();

            _Disposed = true;
        }
        #endregion

        #endregion
    }
}
