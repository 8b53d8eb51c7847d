/*
 * Non-generic counterpart of SubBindableBase that is fixed to PropertyChangedEvent. It always
 * subscribes in its constructor, using Prism's default thread option because none is passed.
 * Unsubscribing removes the subscription by delegate, not by the stored token.
 */
using Belrador.MVVM.Events;
using Prism.Events;
using System;

namespace Belrador.MVVM.Models.Base
{
    public abstract class SubBindableBase : EventAggregatorBindableBase, IDisposable
    {
        #region fields

        // To detect redundant calls
        private bool _Disposed = false;

        #endregion

        #region Ctor

        public SubBindableBase(EventAggregator eventAggregator)
            : base(eventAggregator)
        {
            SubscribeToEventAggregator();
        }

        #endregion

        #region Properties

        protected SubscriptionToken SubscriptionToken { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Receives the local PropertyChangedEventArgs that PropertyChangedEvent carries.
        /// </summary>
        protected abstract void OnChangeCallBack(Events.PropertyChangedEventArgs e);

        protected virtual void SubscribeToEventAggregator()
        {
            // A null aggregator leaves the object with no subscription and a null
            // SubscriptionToken.
            if (EventAggregator != null)
                SubscriptionToken = EventAggregator.GetEvent<PropertyChangedEvent>().Subscribe(OnChangeCallBack);
        }

        protected virtual void UnsubscribeFromEventAggregator()
        {
            // Removes the subscription by matching the OnChangeCallBack delegate;
            // SubscriptionToken is not used here.
            if (EventAggregator != null)
                EventAggregator.GetEvent<PropertyChangedEvent>().Unsubscribe(OnChangeCallBack);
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

            // Only an explicit Dispose removes the subscription; the finalizer call just sets the
            // flag.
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
