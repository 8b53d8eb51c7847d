using Belrador.MVVM.Modules.ApplicationStatus.Events.Base;

namespace Belrador.MVVM.Modules.ApplicationStatus.Events
{
    /// <summary>
    /// Defines data sent out by the IsBusyChangedEvent class
    /// </summary>
    public class IsBusyChangedEventArgs : ProcessFilteredEventArgsBase<bool>
    {
        #region Ctor
        /// <summary>
        /// Instantiates an empty instance of the IsBusyChangedEventArgs class
        /// </summary>
        public IsBusyChangedEventArgs()
            : base()
        {
        }

        /// <summary>
        /// Instantiates an instance of the IsBusyChangedEventArgs class with a value.
        /// The PropertyName is set internall to "IsBusy"
        /// </summary>
        /// <param name="value"></param>
        /// <param name="processName"></param>
        /// <param name="processGroup"></param>
        /// <param name="sender"></param>
        public IsBusyChangedEventArgs(bool value, string processName, string processGroup, object sender = null)
            : base(value, processName, processGroup, @"IsBusy", sender)
        {
        }
        #endregion  //Ctor
    }
}
