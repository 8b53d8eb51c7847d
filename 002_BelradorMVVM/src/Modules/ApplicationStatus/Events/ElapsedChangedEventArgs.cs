using Belrador.MVVM.Modules.ApplicationStatus.Events.Base;
using System;

namespace Belrador.MVVM.Modules.ApplicationStatus.Events
{
    /// <summary>
    /// Defines data sent out by the ElapsedChangedEvent class
    /// </summary>
    public class ElapsedChangedEventArgs : ProcessFilteredEventArgsBase<TimeSpan>
    {
        #region Ctor
        /// <summary>
        /// Instantiates an empty instance of the ElapsedChangedEventArgs class
        /// </summary>
        public ElapsedChangedEventArgs()
            : base()
        {
        }

        /// <summary>
        /// Instantiates an instance of the ElapsedChangedEventArgs class
        /// </summary>
        /// <param name="value"></param>
        /// <param name="processName"></param>
        /// <param name="processGroup"></param>
        /// <param name="sender"></param>
        public ElapsedChangedEventArgs(TimeSpan value, string processName, string processGroup, object sender = null)
            : base(value, processName, processGroup, @"Elapsed", sender)
        {
            
        }
        #endregion  //Ctor
    }
}
