using System;
using Belrador.MVVM.Modules.ApplicationStatus.Events;
using Belrador.MVVM.Models.Base;
using Prism.Events;

namespace Belrador.MVVM.Modules.ApplicationStatus.Publishers
{
    /// <summary>
    /// Defines an implementation of IApplicationStartPublisher
    /// </summary>
    public sealed class ApplicationStartPublisher : GenericPubBindableBase<ApplicationStartChangedEvent, ApplicationStartChangedEventArgs, DateTime>
    {
        #region Fields
        private DateTime _ApplicationStart; //Holds value of ApplicationStart
        #endregion  //Fields

        #region Ctor
        /// <summary>
        /// Instantiates an instance of ApplicationStartPublisher
        /// </summary>
        /// <param name="eventAggregator"></param>
        public ApplicationStartPublisher(EventAggregator eventAggregator)
            : base(eventAggregator)
        {
        }
        #endregion  //Ctor

        #region Properties/Public
        /// <summary>
        /// Gets the application start time
        /// sets the application start time
        /// </summary>
        public DateTime ApplicationStart
        {
            get
            {
                return _ApplicationStart;
            }
            set
            {
                // The event is published only when SetProperty reports a change, so assigning the
                // same start time twice raises no second broadcast.
                if (SetProperty(ref _ApplicationStart, value))
                {
                    RaiseOnPropertyChanged(value, "ApplicationStart");
                }
            }
        }
        #endregion  //Properties/Public

        #region Methods/Protected
        /// <summary>
        /// Creates event args for the base class
        /// </summary>
        /// <param name="value"></param>
        /// <param name="propertyName"></param>
        /// <param name="sender"></param>
        /// <returns></returns>
        protected override ApplicationStartChangedEventArgs CreateEventArgs(DateTime value, string propertyName = null, object sender = null)
        {
            // The property name argument is dropped because ApplicationStartChangedEventArgs fixes
            // it to "ApplicationStart".
            return new ApplicationStartChangedEventArgs(value, sender);
        }
        #endregion  //Methods/Protected
    }
}
