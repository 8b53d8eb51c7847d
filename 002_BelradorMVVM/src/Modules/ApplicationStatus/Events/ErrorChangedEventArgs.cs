using Belrador.MVVM.Modules.ApplicationStatus.Events.Base;

namespace Belrador.MVVM.Modules.ApplicationStatus.Events
{
    /// <summary>
    /// Defines data sent out by the ErrorChangedEvent class
    /// </summary>
    public class ErrorChangedEventArgs : ProcessFilteredEventArgsBase<string>
    {
        #region Ctor
        /// <summary>
        /// Instantiates an empty instance of the ErrorChangedEventArgs class
        /// </summary>
        public ErrorChangedEventArgs()
            : base()
        {
        }

        /// <summary>
        /// Instantiates an instance of the ErrorChangedEventArgs class
        /// </summary>
        /// <param name="value"></param>
        /// <param name="processName"></param>
        /// <param name="processGroup"></param>
        /// <param name="sender"></param>
        public ErrorChangedEventArgs(string value, string processName, string processGroup, object sender = null)
            : base(value, processName, processGroup, @"Error", sender)
        {
        }
        #endregion  //Ctor
    }
}
