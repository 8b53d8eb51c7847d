using Belrador.MVVM.Events;
using Belrador.MVVM.Modules.ApplicationStatus.Events;
using Belrador.MVVM.ViewModels.Base;
using Prism.Events;
using System;

namespace Belrador.MVVM.Modules.ApplicationStatus.ViewModels
{
    /// <summary>
    /// Defines a view model that has read capabilities on the application start time
    /// </summary>
    public class ApplicationStartViewModel : SubViewModelBase<ApplicationStartChangedEvent, ApplicationStartChangedEventArgs>
    {
        #region Fields
        private DateTime _StartTime; //Holds the value of StartTime
        #endregion  //Fields

        #region Ctor
        /// <summary>
        /// Instantiates an instance of ApplicationStartViewModel class for design-time use only
        /// </summary>
        public ApplicationStartViewModel()
            : base(null, true)
        {
            // The design-time value is stored, but the getter returns the default DateTime while
            // IsDesignTime is true.
            StartTime = DateTime.Now;
        }

        /// <summary>
        /// Instantiates an instance of ApplicationStartViewModel class
        /// </summary>
        /// <param name="eventAggregator"></param>
        public ApplicationStartViewModel(EventAggregator eventAggregator)
            : base(eventAggregator, true)
        {
        }
        #endregion  //Ctor

        #region Properties/Public
        /// <summary>
        /// Gets the application start time
        /// </summary>
        public DateTime StartTime
        {
            // At design time this returns the default DateTime whatever has been stored.
            get { return IsDesignTime ? default(DateTime) : _StartTime; }
            private set { SetProperty(ref _StartTime, value); }
        }
        #endregion  //Properties/Public

        #region Methods/Protected
        /// <summary>
        /// Defines the call back for the base class
        /// </summary>
        /// <param name="e"></param>
        protected override void OnChangeCallBack(ApplicationStartChangedEventArgs e)
        {
            StartTime = e.Value;
        }
        #endregion  //Methods/Protected
    }
}
