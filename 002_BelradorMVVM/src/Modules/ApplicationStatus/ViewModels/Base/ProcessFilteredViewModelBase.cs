/*
 * Base for a subscriber view model that receives one event and checks it against optional
 * process-name and process-group filters. The filters are fixed in the constructor. Subscription
 * is deferred by the base class, so no event can arrive before the filters are set. Derived
 * callbacks call GetDoesFilterMatch with the event's name and group to decide whether to act on
 * it.
 */
using System;
using Belrador.MVVM.ViewModels.Base;
using Prism.Events;

namespace Belrador.MVVM.Modules.ApplicationStatus.ViewModels.Base
{
    /// <summary>
    /// A subscriber that takes an event only when its process name and group pass the filters
    /// in use (a filter that is off passes everything).
    /// </summary>
    public abstract class ProcessFilteredViewModelBase<TEvent, TEventArgs> : SubViewModelBase<TEvent, TEventArgs>
        where TEvent : PubSubEvent<TEventArgs>, new()
        where TEventArgs : EventArgs, new()
    {
        #region Ctor
        /// <summary>
        /// With no aggregator, SubscribeToEventAggregator does nothing, so this instance never
        /// receives events.
        /// </summary>
        public ProcessFilteredViewModelBase()
            : this(null)
        {
        }

        public ProcessFilteredViewModelBase(EventAggregator eventAggregator)
            : this(eventAggregator, null, false)
        {
        }

        public ProcessFilteredViewModelBase(EventAggregator eventAggregator, string processName, bool useProcessName,
            string processGroup = null, bool useProcessGroup = false)
            : base(eventAggregator, false)
        {
            ProcessNameFilter = processName;
            UseFilter = useProcessName;
            ProcessGroupFilter = processGroup;
            UseProcessGroupFilter = useProcessGroup;

            // Subscribed only once the filters are set.
            SubscribeToEventAggregator();
        }
        #endregion

        #region Properties
        public string ProcessGroupFilter { get; private set; }

        public string ProcessNameFilter { get; private set; }

        public bool UseFilter { get; private set; }

        public bool UseProcessGroupFilter { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// Example: UseFilter true with ProcessNameFilter "A" returns false for an event named "B",
        /// whatever its group, because the group filter is off. The comparison is ordinal and
        /// case-sensitive. A null filter that is in use matches only a null name.
        /// </summary>
        protected bool GetDoesFilterMatch(string processName, string processGroup)
        {
            return (!UseFilter || ProcessNameFilter == processName)
                && (!UseProcessGroupFilter || ProcessGroupFilter == processGroup);
        }
        #endregion
    }
}
