using System;
using Belrador.MVVM.Models.Base;
using Prism.Events;
using Belrador.MVVM.Modules.ApplicationStatus.Events;

namespace Belrador.MVVM.Modules.ApplicationStatus.Publishers
{
    /// <summary>
    /// Defines an implementation of IApplicationUpTimePublisher
    /// </summary>
    public sealed class ApplicationUpTimePublisher : GenericPubBindableBase<ApplicationUpTimeChangedEvent, 
        ApplicationUpTimeChangedEventArgs, TimeSpan>
    {
        #region Fields
        private DateTime _ApplicationStartTime; //Holds value of ApplicationStartTime
        #endregion  //Fields

        #region Ctor
        /// <summary>
        /// Instantiates an instance of ApplicationUpTimePublisher
        /// </summary>
        /// <param name="eventAggregator"></param>
        /// <param name="applicationStartTime"></param>
        public ApplicationUpTimePublisher(EventAggregator eventAggregator, DateTime applicationStartTime)
            : base(eventAggregator)
        {
            // Up time is measured from this fixed start time, which is captured once and never
            // updated.
            _ApplicationStartTime = applicationStartTime;
        }
        #endregion  //Ctor

        #region Methods/Public
        /// <summary>
        /// Updates the up time
        /// </summary>
        public void UpdateUpTime()
        {
            // The value is computed from the local clock on each call and published every time,
            // even if it equals the last one; for example, a start at 09:00:00 gives 01:30:00 when
            // called at 10:30:00.
            var upTime = DateTime.Now - _ApplicationStartTime;
            RaiseOnPropertyChanged(upTime, @"UpdateUpTime");
        }
        #endregion  //Methods/Public

        #region Methods/Protected
        /// <summary>
        /// Creates event args for the base class GenericPubBindableBase
        /// </summary>
        /// <param name="value"></param>
        /// <param name="propertyName"></param>
        /// <param name="sender"></param>
        /// <returns></returns>
        protected override ApplicationUpTimeChangedEventArgs CreateEventArgs(TimeSpan value, string propertyName = null, object sender = null)
        {
            return new ApplicationUpTimeChangedEventArgs(value, propertyName, sender);
        }
        #endregion  //Methods/Protected
    }
}
