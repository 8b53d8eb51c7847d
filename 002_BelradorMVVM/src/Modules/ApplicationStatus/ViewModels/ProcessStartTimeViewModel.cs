using Belrador.MVVM.Events;
using Belrador.MVVM.Modules.ApplicationStatus.Events;
using Belrador.MVVM.Modules.ApplicationStatus.ViewModels.Base;
using Prism.Events;
using System;

namespace Belrador.MVVM.Modules.ApplicationStatus.ViewModels
{
    /// <summary>
    /// Defines a view model that has read capabilities on a process start time
    /// </summary>
    public class ProcessStartTimeViewModel : ProcessFilteredViewModelBase<ProcessStartTimeChangedEvent, ProcessStartTimeChangedEventArgs>
    {
        #region Fields
        private DateTime? _ProcessStartTime; //Holds the value of ProcessStartTime
        #endregion  //Fields

        #region Ctor
        /// <summary>
        /// Instantiates an instance of ProcessStartTimeViewModel class for design-time use only
        /// </summary>
        public ProcessStartTimeViewModel()
            : base(null)
        {
            ProcessStartTime = DateTime.Now;
        }

        /// <summary>
        /// Instantiates an instance of ProcessStartTimeViewModel class
        /// </summary>
        /// <param name="eventAggregator"></param>
        public ProcessStartTimeViewModel(EventAggregator eventAggregator)
            : base(eventAggregator)
        {
        }

        /// <summary>
        /// Instantiates an instance of ProcessStartTimeViewModel class
        /// with ProcessName and useProcessName filter
        /// </summary>
        /// <param name="eventAggregator"></param>
        /// <param name="processName"></param>
        /// <param name="useProcessName"></param>
        public ProcessStartTimeViewModel(EventAggregator eventAggregator, string processName, bool useProcessName,
            string processGroup = null, bool useProcessGroup = false)
            : base(eventAggregator, processName, useProcessName, processGroup, useProcessGroup)
        {
        }
        #endregion  //Ctor

        #region Properties/Public
        /// <summary>
        /// Gets the process start time
        /// </summary>
        public DateTime? ProcessStartTime
        {
            get { return _ProcessStartTime; }
            private set { SetProperty(ref _ProcessStartTime, value); }
        }
        #endregion  //Properties//Public

        #region Methods/Protected
        /// <summary>
        /// Defines the call back method for the base class
        /// </summary>
        /// <param name="e"></param>
        protected override void OnChangeCallBack(ProcessStartTimeChangedEventArgs e)
        {
            // Events for other processes or groups are ignored, so the start time changes only
            // when both filters match; a null start time is applied when it matches.
            if (GetDoesFilterMatch(e.Filter, e.ProcessGroup)) { ProcessStartTime = e.Value; }
        }
        #endregion  //Methods/Protected
    }
}
