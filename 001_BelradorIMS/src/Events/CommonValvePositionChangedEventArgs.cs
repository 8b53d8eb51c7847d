using Belrador.IMS.Enums;
using Belrador.MVVM.Events;

namespace Belrador.IMS.Events
{
    /// <summary>
    /// Valve-position change args with a Filter string, which mirrors IMSCommunicationEventArgs.
    /// </summary>
    public class CommonValvePositionChangedEventArgs : GenericChangedEventArgs<CommonValvePosition>
    {
        #region Constructor
        /// <summary>
        /// This is the default constructor and should only be used by the page editor.
        /// </summary>
        public CommonValvePositionChangedEventArgs() { }

        /// <summary>
        /// This is the constructor that takes in all the parameters to tell the event the instrument's communication connectivity.
        /// </summary>
        /// <param name="value">The target value to be set from the event.</param>
        /// <param name="filter">The filter parameter of an event will allow user to filter out the messages until it actually hits the desired counterpart.</param>
        /// <param name="propertyName">The name of a property that has been invoked off the instrument control system's viewmodel.</param>
        /// <param name="sender">The sender of the event</param>
        public CommonValvePositionChangedEventArgs(CommonValvePosition value,
                                                   string filter,
                                                   string propertyName = null,
                                                   object sender = null)
                                                   : base(value, propertyName, sender)
        {
            // Filter is read-only after construction. A null filter is stored as given.
            this.Filter = filter;
        }
        #endregion

        #region Property
        /// <summary>
        /// The filter parameter of an event will allow user to filter out the messages until it actually hits the desired counterpart.
        /// </summary>
        public string Filter { get; private set; }
        #endregion
    }
}
