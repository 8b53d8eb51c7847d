using Belrador.MVVM.Modules.ApplicationStatus.Events.Base;

namespace Belrador.MVVM.Modules.ApplicationStatus.Events
{
    /// <summary>
    /// Defines data sent out by the StatusChangedEvent class
    /// </summary>
    public class StatusChangedEventArgs : ProcessFilteredEventArgsBase<string>
    {
        #region Ctor
        /// <summary>
        /// Instantiates an empty instance of the StatusChangedEventArgs class
        /// </summary>
        public StatusChangedEventArgs()
            : base()
        {
        }

        /// <summary>
        /// Instantiates an instance of the StatusChangedEventArgs class
        /// </summary>
        /// <param name="value"></param>
        /// <param name="processName"></param>
        /// <param name="processGroup"></param>
        /// <param name="sender"></param>
        public StatusChangedEventArgs(string value, string processName, string processGroup, object sender = null)
            : base(value, processName, processGroup, @"Status", sender)
        {
        }
        #endregion  //Ctor
    }
}
