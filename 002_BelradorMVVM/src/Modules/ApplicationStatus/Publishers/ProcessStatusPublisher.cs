using System;
using Belrador.MVVM.Modules.ApplicationStatus.Events;
using Belrador.MVVM.Models.Base;
using Belrador.MVVM.Process;
using Prism.Events;

namespace Belrador.MVVM.Modules.ApplicationStatus.Publishers
{
    /// <summary>
    /// Defines an implementation of IProcessStatusPublisher
    /// </summary>
    public sealed class ProcessStatusPublisher : IProcessStatusPublisher
    {
        #region Fields
        private ElapsedPublisher _ElapsedPub; //Holds value of ElapsedPub
        private ErrorPublisher _ErrorPub; //Holds value of ErrorPub
        private StatusPublisher _StatusPub; //Holds value of StatusPub
        #endregion  //Fields

        #region Ctor
        /// <summary>
        /// Instantiates an instance of ProcessStatusPublisher
        /// </summary>
        /// <param name="eventAggregator"></param>
        public ProcessStatusPublisher(EventAggregator eventAggregator)
        {
            // Without a process name or group, all three publishers send unfiltered events, and
            // ProcessName and ProcessGroup stay null.
            _StatusPub = new StatusPublisher(eventAggregator);
            _ErrorPub = new ErrorPublisher(eventAggregator);
            _ElapsedPub = new ElapsedPublisher(eventAggregator);
        }

        /// <summary>
        /// Instantiates an instance of ProcessStatusPublisher
        /// </summary>
        /// <param name="eventAggregator"></param>
        /// <param name="processName"></param>
        /// <param name="processGroup"></param>
        public ProcessStatusPublisher(EventAggregator eventAggregator, string processName, string processGroup)
        {
            ProcessName = processName;
            ProcessGroup = processGroup;

            // All three publishers share the same name and group, so their status, error and
            // elapsed events reach the same filtered subscribers.
            _StatusPub = new StatusPublisher(eventAggregator, processName, processGroup);
            _ErrorPub = new ErrorPublisher(eventAggregator, processName, processGroup);
            _ElapsedPub = new ElapsedPublisher(eventAggregator, processName, processGroup);
        }
        #endregion  //Ctor

        #region Properties/Public
        /// <summary>
        /// Gets the elapsed time
        /// </summary>
        public TimeSpan Elapsed
        {
            get { return _ElapsedPub.Value; }
        }

        /// <summary>
        /// Gets the error message
        /// </summary>
        public string Error
        {
            get { return _ErrorPub.Value; }
        }

        /// <summary>
        /// Gets the status message
        /// </summary>
        public string Status
        {
            get { return _StatusPub.Value; }
        }

        /// <summary>
        /// Gets the process group
        /// </summary>
        public string ProcessGroup { get; private set; }

        /// <summary>
        /// Gets the process name
        /// </summary>
        public string ProcessName { get; private set; }
        #endregion  //Properties/Public

        #region Methods/Public
        /// <summary>
        /// Clears the values on all publishers
        /// </summary>
        public void ClearAll()
        {
            // Each clear publishes its own event, even when the value was already the default.
            ClearStatus();
            ClearError();
            ClearElapsed();
        }

        /// <summary>
        /// Clears the elapsed time
        /// </summary>
        public void ClearElapsed()
        {
            _ElapsedPub.ClearValue();
        }

        /// <summary>
        /// Clears the error message
        /// </summary>
        public void ClearError()
        {
            _ErrorPub.ClearValue();
        }

        /// <summary>
        /// Clears the status message
        /// </summary>
        public void ClearStatus()
        {
            _StatusPub.ClearValue();
        }

        /// <summary>
        /// Sets the elapsed time
        /// </summary>
        /// <param name="value"></param>
        /// <returns>true if the value is changed; false if there's no change</returns>
        public bool SetElapsed(TimeSpan value)
        {
            // Returns false and publishes nothing when the elapsed time is unchanged.
            return _ElapsedPub.SetValue(value);
        }

        /// <summary>
        /// Sets the error message
        /// </summary>
        /// <param name="value"></param>
        /// <returns>true if the value is changed; false if there's no change</returns>
        public bool SetError(string value)
        {
            return _ErrorPub.SetValue(value);
        }

        /// <summary>
        /// Sets the status message
        /// </summary>
        /// <param name="value"></param>
        /// <returns>true if the value is changed; false if there's no change</returns>
        public bool SetStatus(string value)
        {
            return _StatusPub.SetValue(value);
        }
        #endregion  //Methods/Public
    }
}
