/*
 * Base for a publisher that sends one PubSubEvent whose args carry a value, a property name, a
 * sender and a fixed filter. RaiseOnPropertyChanged builds the args through the overridable
 * CreateEventArgs and publishes them on the aggregator held by the base class. Dispose clears that
 * aggregator, so later raises build args but send nothing.
 */
using System;
using System.Runtime.CompilerServices;
using Belrador.MVVM.Events;
using Prism.Events;

namespace Belrador.MVVM.Models.Base
{
    /// <summary>
    /// As GenericPubBindableBase&lt;TEvent, TEventArgs, TValue&gt;, but every published args
    /// carries this publisher's Filter.
    /// </summary>
    public abstract class GenericPubBindableBase<TEvent, TEventArgs, TValue, TFilter> : PubBindableBase<TEvent, TEventArgs>, IDisposable
        where TEvent : PubSubEvent<TEventArgs>, new()
        where TEventArgs : GenericChangedEventArgs<TValue, TFilter>, IPropertyChangedEventArgs, new()
    {
        #region Fields
        private bool _Disposed = false;
        #endregion

        #region Constructor
        /// <summary>
        /// Without a filter argument, Filter is default(TFilter): null for reference types.
        /// </summary>
        public GenericPubBindableBase(EventAggregator eventAggregator)
            : this(eventAggregator, default(TFilter))
        {
        }

        public GenericPubBindableBase(EventAggregator eventAggregator, TFilter filter)
            : base(eventAggregator)
        {
            Filter = filter;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Set once in the constructor and then sent unchanged with every published args.
        /// </summary>
        protected TFilter Filter { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// Publishes the value under this publisher's Filter; after Dispose it publishes nothing.
        /// </summary>
        protected void RaiseOnPropertyChanged(TValue value, [CallerMemberName] string propertyName = null, object sender = null)
        {
            var args = CreateEventArgs(value, Filter, propertyName, sender);

            // When there is no aggregator, the args are still created but are discarded.
            if (EventAggregator != null)
                EventAggregator.GetEvent<TEvent>().Publish(args);
        }

        /// <remarks>Override this method to ensure custom EventArgs are published.</remarks>
        protected virtual TEventArgs CreateEventArgs(TValue value, TFilter filter, string propertyName = null, object sender = null)
        {
            // TEventArgs needs a public constructor taking value, filter, property name and sender
            // in that order. Otherwise Activator throws at publish time.
            return (TEventArgs)Activator.CreateInstance(typeof(TEventArgs), value, filter, propertyName, sender);
        }

        #region IDisposable
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The aggregator is detached whether or not disposing is true. _Disposed makes any later
        /// call do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_Disposed)
                return;

            SetEventAggregator(null);
            _Disposed = true;
        }
        #endregion

        #endregion
    }
}
