using Belrador.MVVM.Modules.ApplicationStatus.Events;
using Belrador.MVVM.Modules.ApplicationStatus.Publishers.Base;
using Prism.Events;

namespace Belrador.MVVM.Modules.ApplicationStatus.Publishers
{
    /// <summary>
    /// Defines an implementation of IIsBusyPublisher
    /// </summary>
    public sealed class IsBusyPublisher : ProcessFilteredPubBase<IsBusyChangedEvent, 
        IsBusyChangedEventArgs, bool>
    {
        #region Ctor
        /// <summary>
        /// Instantiates an instance of IsBusyPublisher class
        /// </summary>
        /// <param name="eventAggregator"></param>
        public IsBusyPublisher(EventAggregator eventAggregator)
            : base(eventAggregator)
        {
        }

        /// <summary>
        /// instantiates an instance of IsBusyPublisher class
        /// </summary>
        /// <param name="eventAggregator"></param>
        /// <param name="processName"></param>
        /// <param name="processGroup"></param>
        public IsBusyPublisher(EventAggregator eventAggregator, string processName, string processGroup)
            : base(eventAggregator, processName, processGroup)
        {
        }
        #endregion  //Ctor

        #region Methods/Protected
        /// <summary>
        /// creates event args for the base class
        /// </summary>
        /// <param name="value"></param>
        /// <param name="filter"></param>
        /// <param name="propertyName"></param>
        /// <param name="sender"></param>
        /// <returns></returns>
        protected override IsBusyChangedEventArgs CreateEventArgs(bool value, string filter, string propertyName = null, object sender = null)
        {
            // The event carries the Filter property rather than the filter parameter, and the
            // sender and property name are not passed on.
            return new IsBusyChangedEventArgs(value, Filter, ProcessGroup);
        }
        #endregion  //Methods/Protected
    }
}
