using Prism.Events;
using Prism.Mvvm;
using System;

namespace Belrador.MVVM.Models.Base
{
    /// <summary>
    /// Base class used to perform operations when a property has changed.
    /// An event aggregator will automatically publish the changed property.
    /// Propert changed automatically provides the name of the property that changed.
    /// </summary>
    /// <typeparam name="TEvent">The event type</typeparam>
    /// <typeparam name="TEventArgs">The type of event args that are published with the event</typeparam>
    public abstract class PubBindableBase<TEvent, TEventArgs> : EventAggregatorBindableBase
        where TEvent : PubSubEvent<TEventArgs>, new()
        where TEventArgs : EventArgs, new()
    {
        #region Fields
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eventAggregator">The event aggregator to use for subscriptions</param>
        public PubBindableBase(EventAggregator eventAggregator) : base(eventAggregator)
        {
        }

        #endregion

        #region Methods
        /// <summary>
        /// Publishes the Event
        /// </summary>
        /// <param name="args">The event args published with the event</param>
        protected void RaiseEvent(TEventArgs args)
        {
            // Does nothing when no aggregator was supplied.
            if (EventAggregator != null)
                EventAggregator.GetEvent<TEvent>().Publish(args);
        }
        #endregion
    }
}
