using Prism.Events;

namespace Belrador.MVVM.Models.Base
{
    /// <summary>
    /// An abstract class that implements a simple pub-sub version of PropertyChanged.
    /// </summary>
    public abstract class EventAggregatorBase
    {
        #region Ctors

        /// <summary>
        /// Default Constructor
        /// </summary>
        public EventAggregatorBase(EventAggregator eventAggregator)
        {
            // Null is accepted; derived classes must tolerate a missing aggregator.
            this.EventAggregator = eventAggregator;
        }

        #endregion

        #region Fields
        #endregion

        #region Properties

        /// <summary>
        /// Unlike EventAggregatorBindableBase, any derived class may reassign this.
        /// </summary>
        protected EventAggregator EventAggregator { get; set; }

        #endregion
    }
}
