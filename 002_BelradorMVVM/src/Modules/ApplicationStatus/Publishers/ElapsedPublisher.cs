using System;
using Belrador.MVVM.Modules.ApplicationStatus.Events;
using Belrador.MVVM.Modules.ApplicationStatus.Publishers.Base;
using Prism.Events;

namespace Belrador.MVVM.Modules.ApplicationStatus.Publishers
{
    /// <summary>
    /// Defines an implementation of IElapsedPublisher
    /// </summary>
    public sealed class ElapsedPublisher : ProcessFilteredPubBase<ElapsedChangedEvent, 
        ElapsedChangedEventArgs, TimeSpan>
    {
        #region Ctor
        /// <summary>
        /// Instantiates an instance of ElapsedPublisher
        /// </summary>
        /// <param name="eventAggregator"></param>
        public ElapsedPublisher(EventAggregator eventAggregator)
            : base(eventAggregator)
        {
        }

        /// <summary>
        /// Instantiates an instance of ElapsedPublisher
        /// </summary>
        /// <param name="eventAggregator"></param>
        /// <param name="processName"></param>
        /// <param name="processGroup"></param>
        public ElapsedPublisher(EventAggregator eventAggregator, string processName, string processGroup)
            : base(eventAggregator, processName, processGroup)
        {
        }
        #endregion  //Ctor

        #region Methods/Protected
        /// <summary>
        /// create event args for the base class
        /// </summary>
        /// <param name="value"></param>
        /// <param name="filter"></param>
        /// <param name="propertyName"></param>
        /// <param name="sender"></param>
        /// <returns></returns>
        protected override ElapsedChangedEventArgs CreateEventArgs(TimeSpan value, string filter, string propertyName = null, object sender = null)
        {
            // The event carries the Filter property rather than the filter parameter, and the
            // sender and property name are not passed on.
            return new ElapsedChangedEventArgs(value, Filter, ProcessGroup);
        }
        #endregion  //Methods/Protected
    }
}
