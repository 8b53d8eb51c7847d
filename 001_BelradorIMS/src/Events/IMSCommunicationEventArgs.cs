using Belrador.MVVM.Events;

namespace Belrador.IMS.Events
{
    /// <summary>
    /// Boolean change args that carry a Filter so that subscribers can pick their own instrument.
    /// </summary>
    public class IMSCommunicationEventArgs : GenericChangedEventArgs<bool>
    {
        #region Constructor
        /// <summary>
        /// This is the default constructor and should only be used by the page editor.
        /// </summary>
        public IMSCommunicationEventArgs() { }

        /// <summary>
        /// This is the constructor that takes in all the parameters to tell the event the instrument's communication connectivity.
        /// </summary>
        /// <param name="value">The target value to be set from the event.</param>
        /// <param name="filter">The filter parameter of an event will allow user to filter out the messages until it actually hits the desired counterpart.</param>
        /// <param name="propertyName">The name of a property that has been invoked off the instrument control system's viewmodel.</param>
        /// <param name="sender">The sender of the event</param>
        public IMSCommunicationEventArgs(bool value, string filter, string propertyName = null, object sender = null) : base(value, propertyName, sender)
        {
            // Filter is set once here. Subscribers compare it to decide whether the message is
            // theirs.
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
