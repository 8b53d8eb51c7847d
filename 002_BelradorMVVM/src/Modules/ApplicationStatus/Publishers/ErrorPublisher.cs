using Belrador.MVVM.Modules.ApplicationStatus.Events;
using Belrador.MVVM.Modules.ApplicationStatus.Publishers.Base;
using Prism.Events;

namespace Belrador.MVVM.Modules.ApplicationStatus.Publishers
{
    /// <summary>
    /// Defines an implementation of IErrorPublisher
    /// </summary>
    public sealed class ErrorPublisher : ProcessFilteredPubBase<ErrorChangedEvent,
        ErrorChangedEventArgs, string>
    {
        #region Ctor
        /// <summary>
        /// Instantiates an instance of ErrorPublisher
        /// </summary>
        /// <param name="eventAggregator"></param>
        public ErrorPublisher(EventAggregator eventAggregator)
            : base(eventAggregator)
        {
        }

        /// <summary>
        /// Instantiates an instance of ErrorPublisher
        /// </summary>
        /// <param name="eventAggregator"></param>
        /// <param name="processName"></param>
        /// <param name="processGroup"></param>
        public ErrorPublisher(EventAggregator eventAggregator, string processName, string processGroup)
            : base(eventAggregator, processName, processGroup)
        {
        }
        #endregion  //Ctor

        #region Methods/Protected
        /// <summary>
        /// Creates event args for the base class
        /// </summary>
        /// <param name="value"></param>
        /// <param name="filter"></param>
        /// <param name="propertyName"></param>
        /// <param name="sender"></param>
        /// <returns></returns>
        protected override ErrorChangedEventArgs CreateEventArgs(string value, string filter, string propertyName = null, object sender = null)
        {
            // The event carries the Filter property rather than the filter parameter, and the
            // sender and property name are not passed on.
            return new ErrorChangedEventArgs(value, Filter, ProcessGroup);
        }
        #endregion  //Methods/Protected
    }
}
