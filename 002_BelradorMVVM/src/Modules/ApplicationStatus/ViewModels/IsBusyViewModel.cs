using Belrador.MVVM.Events;
using Belrador.MVVM.Modules.ApplicationStatus.Events;
using Belrador.MVVM.Modules.ApplicationStatus.ViewModels.Base;
using Prism.Events;

namespace Belrador.MVVM.Modules.ApplicationStatus.ViewModels
{
    /// <summary>
    /// Defines a view model for an IsBusy state
    /// </summary>
    public class IsBusyViewModel : ProcessFilteredViewModelBase<IsBusyChangedEvent, IsBusyChangedEventArgs>
    {
        #region Fields
        private bool _IsBusy; //Holds the value of IsBusy
        #endregion  //Fields

        #region Ctor
        /// <summary>
        /// Instantiates an instance of IsBusyViewModel class for design-time use only
        /// </summary>
        public IsBusyViewModel()
            : base(null)
        {
        }

        /// <summary>
        /// Instantiates an instance of IsBusyViewModel class
        /// </summary>
        /// <param name="eventAggregator"></param>
        public IsBusyViewModel(EventAggregator eventAggregator)
            : base(eventAggregator)
        {
        }


        /// <summary>
        /// Instantiates an instance of IsBusyViewModel class with ProcessName filter
        /// </summary>
        /// <param name="eventAggregator"></param>
        /// <param name="processName"></param>
        /// <param name="useProcessName"></param>
        /// <param name="processGroup"></param>
        /// <param name="useProcessGroup"></param>
        public IsBusyViewModel(EventAggregator eventAggregator, string processName, bool useProcessName,
            string processGroup = null, bool useProcessGroup = false)
            : base(eventAggregator, processName, useProcessName, processGroup, useProcessGroup)
        {
        }
        #endregion  //Ctor

        #region Properties/Public
        /// <summary>
        /// Gets the IsBusy value
        /// </summary>
        public bool IsBusy
        {
            get { return _IsBusy; }
            private set { SetProperty(ref _IsBusy, value); }
        }
        #endregion  //Properties/Public

        #region Methods/Protected
        /// <summary>
        /// Defines the OnChangeCallback for the base class
        /// </summary>
        /// <param name="e"></param>
        protected override void OnChangeCallBack(IsBusyChangedEventArgs e)
        {
            // Events for other processes or groups are ignored, so IsBusy is changed only by
            // events that pass the name and group filters.
            if (GetDoesFilterMatch(e.Filter, e.ProcessGroup)) { IsBusy = e.Value; }
        }
        #endregion  //Methods/Protected
    }
}
