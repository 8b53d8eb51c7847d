using Belrador.MVVM.Modules.ApplicationStatus.Events;
using Belrador.MVVM.Modules.ApplicationStatus.Publishers.Base;
using Prism.Events;
using System;

namespace Belrador.MVVM.Modules.ApplicationStatus.Publishers
{
    /// <summary>
    /// Defines a publisher with write capabilities that publishes changes to the process start time
    /// </summary>
    public sealed class ProcessStartTimePublisher : ProcessFilteredPubBase<ProcessStartTimeChangedEvent, 
        ProcessStartTimeChangedEventArgs, DateTime?>
    {
        #region Ctor
        /// <summary>
        /// Instantiates an instance of ProcessStartTimePublisher
        /// </summary>
        /// <param name="eventAggregator"></param>
        public ProcessStartTimePublisher(EventAggregator eventAggregator)
            : base(eventAggregator)
        {
        }

        /// <summary>
        /// Instantiates an instance of ProcessStartTimePublisher
        /// </summary>
        /// <param name="eventAggregator"></param>
        /// <param name="processName"></param>
        /// <param name="processGroup"></param>
        public ProcessStartTimePublisher(EventAggregator eventAggregator, string processName, string processGroup)
            : base(eventAggregator, processName, processGroup)
        {
        }
        #endregion  //Ctor

        #region Methods/Protected
        /// <summary>
        /// Create event args for the base class
        /// </summary>
        /// <param name="value"></param>
        /// <param name="filter"></param>
        /// <param name="propertyName"></param>
        /// <param name="sender"></param>
        /// <returns></returns>
        protected override ProcessStartTimeChangedEventArgs CreateEventArgs(DateTime? value, string filter, string propertyName = null, object sender = null)
        {
            // The event carries the Filter property rather than the filter parameter; a null value
            // is published as is.
            return new ProcessStartTimeChangedEventArgs(value, Filter, ProcessGroup);
        }
        #endregion  //Methods/Protected
    }
}
