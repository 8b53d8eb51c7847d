using Belrador.MVVM.ViewModels.Base;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belrador.MVVM.Modules.ApplicationStatus.ViewModels
{
    /// <summary>
    /// Defines an view model that represents an aggregated IsBusy state
    /// </summary>
    public sealed class AggregatedIsBusyViewModel : BelradorViewModelBase
    {
        #region Fields
        private List<IsBusyViewModel> _IsBusyViewModels = new List<IsBusyViewModel>(); //Holds value of IsBusyViewModels
        #endregion  //Fields

        #region Ctor
        /// <summary>
        /// Instantiates an instance of AggregatedIsBusyViewModel for design-time use only
        /// </summary>
        public AggregatedIsBusyViewModel()
        {
        }

        /// <summary>
        /// Instantiates an instance of AggregatedIsBusyViewModel 
        /// </summary>
        /// <param name="eventAggregator"></param>
        public AggregatedIsBusyViewModel(EventAggregator eventAggregator, IEnumerable<string> processNames, string processGroup = null, 
            bool useProcessGroup = false)
            : base(eventAggregator)
        {
            // This constructor needs at least one process name, because with none IsBusy would
            // always be false.
            if (processNames == null || !processNames.Any()) { throw new ArgumentException(@"processNames cannot be null or empty if using process names", @"processNames"); }
            // The base constructor receives the aggregator first, so a null value is detected only
            // afterwards through the EventAggregator property.
            if (EventAggregator == null) { throw new ArgumentNullException(@"eventAggregator cannot be null", @"eventAggregator"); }

            CreateIsBusyViewModels(processNames, processGroup, useProcessGroup);
        }
        #endregion  //Ctor

        #region Properties/Public
        /// <summary>
        /// Gets the IsBusy value
        /// </summary>
        public bool IsBusy
        {
            // The aggregate is busy while any child is busy; no change notification is raised for
            // it here.
            get { return _IsBusyViewModels.Any(q => q.IsBusy); }
        }
        #endregion  //Properties/Public

        #region Methods/Private
        private void CreateIsBusyViewModels(IEnumerable<string> processNames, string processGroup, bool useProcessGroup)
        {
            // Each name gets its own IsBusyViewModel with name filtering on, all sharing one group
            // setting.
            processNames.ToList().ForEach(processName => _IsBusyViewModels.Add(new IsBusyViewModel(EventAggregator, processName, true, processGroup, useProcessGroup)));
        }
        #endregion  //Methods/Private
    }
}
