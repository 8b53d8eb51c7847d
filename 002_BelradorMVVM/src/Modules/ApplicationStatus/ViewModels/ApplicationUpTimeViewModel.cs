using Belrador.MVVM.Events;
using Belrador.MVVM.Modules.ApplicationStatus.Events;
using Belrador.MVVM.ViewModels.Base;
using Prism.Events;
using System;

namespace Belrador.MVVM.Modules.ApplicationStatus.ViewModels
{
    /// <summary>
    /// Defines a view model for the application up time
    /// </summary>
    public class ApplicationUpTimeViewModel : SubViewModelBase<ApplicationUpTimeChangedEvent, ApplicationUpTimeChangedEventArgs>
    {
        #region Fields
        private string _UpTime; //Holds the value of UpTime
        #endregion  //Fields

        #region Ctor
        /// <summary>
        /// Instantiates an instance of ApplicationUpTimeViewModel class for design-time use only
        /// </summary>
        public ApplicationUpTimeViewModel()
            : base(null, true)
        {
            var timeSpan = TimeSpan.Zero;
            // Formatted as days.hours:minutes:seconds, so 1 day 2 h 3 min 4 s shows as
            // 01.02:03:04; spans under a day still show 00 days.
            UpTime = timeSpan.ToString(@"dd\.hh\:mm\:ss");
        }

        /// <summary>
        /// Instantiates an instance of ApplicationUpTimeViewModel class
        /// </summary>
        /// <param name="eventAggregator"></param>
        public ApplicationUpTimeViewModel(EventAggregator eventAggregator)
            : base(eventAggregator, true)
        {
        }
        #endregion  //Ctor

        #region Properties/Public
        /// <summary>
        /// Gets the application up time
        /// </summary>
        public string UpTime
        {
            get { return _UpTime; }
            private set { SetProperty(ref _UpTime, value); }
        }
        #endregion  //Properties/Public

        #region Methods/Protected
        /// <summary>
        /// Defines the callback method for the base class
        /// </summary>
        /// <param name="e"></param>
        protected override void OnChangeCallBack(ApplicationUpTimeChangedEventArgs e)
        {
            // Every published up time is shown in the same day-count format as the design-time
            // value.
            UpTime = e.Value.ToString(@"dd\.hh\:mm\:ss");
        }
        #endregion  //Methods/Protected
    }
}
