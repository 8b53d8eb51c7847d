using Belrador.MVVM.Modules.ApplicationStatus.Events.Base;
using System;

namespace Belrador.MVVM.Modules.ApplicationStatus.Events
{
    /// <summary>
    /// Defines data sent out for a ProcessStartTimeChangedEvent
    /// </summary>
    public class ProcessStartTimeChangedEventArgs : ProcessFilteredEventArgsBase<DateTime?>
    {
        #region Ctor
        /// <summary>
        /// Instantiates an empty instance of ProcessStartTimeChangedEventArgs class
        /// </summary>
        public ProcessStartTimeChangedEventArgs()
            : base()
        {
        }

        /// <summary>
        /// Instantiates an instance of ProcessStartTimeChangedEventArgs class
        /// </summary>
        /// <param name="value"></param>
        /// <param name="processName"></param>
        /// <param name="processGroup"></param>
        /// <param name="sender"></param>
        public ProcessStartTimeChangedEventArgs(DateTime? value, string processName, string processGroup, object sender = null)
            : base(value, processName, processGroup, @"ProcessStartTime", sender)
        {
        }
        #endregion  //Ctor
    }
}
