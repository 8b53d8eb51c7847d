using Belrador.MVVM.Events;
using Belrador.MVVM.Models.Base;
using Belrador.MVVM.Modules.ApplicationStatus.Events.Base;
using Prism.Events;

namespace Belrador.MVVM.Modules.ApplicationStatus.Publishers.Base
{
    /// <summary>
    /// Defines a base class for a publisher with write capabilities
    /// </summary>
    /// <typeparam name="TValue"></typeparam>
    public abstract class ProcessFilteredPubBase<TEvent, TEventArgs, TValue> : GenericPubBindableBase<TEvent, TEventArgs, 
        TValue, string>
        where TEvent : PubSubEvent<TEventArgs>, new()
        where TEventArgs : ProcessFilteredEventArgsBase<TValue>, IPropertyChangedEventArgs, new()
    {
        #region Fields
        private TValue _Value; //hold value of Value 
        #endregion  //Fields

        #region Ctor
        /// <summary>
        /// Instantiates an instance of ProcessFilteredPubBase class
        /// </summary>
        /// <param name="eventAggregator"></param>
        public ProcessFilteredPubBase(EventAggregator eventAggregator)
            : base(eventAggregator)
        {
        }

        /// <summary>
        /// Instantiates an instance of ProcessFilteredPubBase class
        /// </summary>
        /// <param name="eventAggregator"></param>
        /// <param name="processName"></param>
        /// <param name="processGroup"></param>
        public ProcessFilteredPubBase(EventAggregator eventAggregator, string processName, string processGroup)
            : base(eventAggregator, processName)
        {
            // The process name is passed to the base class as the filter, while the group is kept
            // here for the derived classes to place on their event args.
            ProcessGroup = processGroup;
        }
        #endregion  //Ctor

        #region Properties/Public
        /// <summary>
        /// Gets the value
        /// </summary>
        public TValue Value
        {
            get { return _Value; }
        }

        /// <summary>
        /// Gets the process group
        /// </summary>
        protected string ProcessGroup { get; private set; }
        #endregion  //Properties/Public

        #region Methods/Public
        /// <summary>
        /// Clears the value
        /// </summary>
        public virtual void ClearValue()
        {
            // Clearing always publishes the default value (null, false, zero or TimeSpan.Zero),
            // with no check for a change.
            var value = default(TValue);
            _Value = value;
            RaiseOnPropertyChanged(value, @"ClearValue");
        }

        /// <summary>
        /// Sets the value
        /// </summary>
        /// <param name="value"></param>
        /// <returns>true if the value is changed; false if there's no change</returns>
        public virtual bool SetValue(TValue value)
        {
            // Setting publishes only on a real change, unlike ClearValue, which always publishes.
            var isSet = SetProperty(ref _Value, value);
            if (isSet) { RaiseOnPropertyChanged(value, @"SetValue"); }
            return isSet;
        }
        #endregion  //Methods/Public
    }
}
