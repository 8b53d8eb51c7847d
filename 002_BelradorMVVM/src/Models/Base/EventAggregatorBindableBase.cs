/*
 * Holds the Prism EventAggregator for bindable classes that publish or subscribe. The aggregator
 * may be null, because the parameterless constructor sets none, so derived classes check it before
 * use. SetEventAggregator lets them replace or clear it later, as GenericPubBindableBase does with
 * null on dispose.
 */
using Prism.Events;
using Prism.Mvvm;

namespace Belrador.MVVM.Models.Base
{
    /// <summary>
    /// An INotifyPropertyChanged-like Event Aggregator
    /// </summary>
    public abstract class EventAggregatorBindableBase : BindableBase
    {

        #region Ctor

        public EventAggregatorBindableBase()
        {
        }

        public EventAggregatorBindableBase(EventAggregator eventAggregator)
        {
            this.EventAggregator = eventAggregator;
        }

        #endregion

        #region Properties

        protected EventAggregator EventAggregator { get; private set; }

        #endregion

        #region Methods

        protected void SetEventAggregator(EventAggregator eventAggregator)
        {
            this.EventAggregator = eventAggregator;
        }

        #endregion
    }
}
