using Belrador.MVVM.Events;

namespace Belrador.MVVM.Modules.ApplicationStatus.Events.Base
{
    /// <summary>
    /// Defines a base class for event args that are filtered by a process name
    /// </summary>
    public abstract class ProcessFilteredEventArgsBase : ProcessFilteredEventArgsBase<object>
    {
        #region Ctor
        /// <summary>
        /// Instantiates an empty instance of the ProcessFilteredEventArgsBase
        /// </summary>
        public ProcessFilteredEventArgsBase()
            : base()
        {
        }

        /// <summary>
        /// Instantiates an instance of the ProcessFilteredEventArgsBase
        /// </summary>
        /// <param name="value"></param>
        /// <param name="processName"></param>
        /// <param name="processGroup"></param>
        /// <param name="propertyName"></param>
        /// <param name="sender"></param>
        public ProcessFilteredEventArgsBase(object value, string processName, string processGroup, string propertyName, object sender = null)
            : base(value, processName, processGroup, propertyName, sender)
        {
        }
        #endregion  //Ctor
    }

    /// <summary>
    /// Defines a base class for event args that are filtered by a process name
    /// </summary>
    public abstract class ProcessFilteredEventArgsBase<TValue> : GenericChangedEventArgs<TValue, string>
    {
        #region Ctor
        /// <summary>
        /// Instantiates an empty instance of the ProcessFilteredEventArgsBase class
        /// </summary>
        public ProcessFilteredEventArgsBase()
            : base()
        {
        }

        /// <summary>
        /// Instantiates an instance of the ProcessFilteredEventArgsBase class
        /// </summary>
        /// <param name="value"></param>
        /// <param name="processName"></param>
        /// <param name="processGroup"></param>
        /// <param name="propertyName"></param>
        /// <param name="sender"></param>
        public ProcessFilteredEventArgsBase(TValue value, string processName, string processGroup, string propertyName, object sender = null)
            : base(value, processName, propertyName, sender)
        {
            // The process name goes to the base class as the Filter, and the group is stored
            // separately so subscribers can match on both.
            ProcessGroup = processGroup;
        }
        #endregion  //Ctor

        #region Properties/Public
        /// <summary>
        /// Gets the process group
        /// </summary>
        public string ProcessGroup { get; private set; } //Holds value of ProcessGroup 
        #endregion  //Properties/Public
    }
}
