using System.Runtime.CompilerServices;
using Belrador.MVVM.Events;

namespace Belrador.IMS.Events
{
    /// <summary>
    /// Boolean detection args. They carry no Filter, so the property name is what separates
    /// senders.
    /// </summary>
    public class IsDetectedEventArgs : GenericChangedEventArgs<bool>
    {
        /// <summary>
        /// Leaves the value, property name and sender at their defaults.
        /// </summary>
        public IsDetectedEventArgs() { }

        /// <summary>
        /// This is the constructor that takes in all the parameters to tell the event the instrument's communication connectivity.
        /// </summary>
        /// <param name="value">The target value to be set from the event.</param>
        /// <param name="propertyName">The name of a property that has been invoked off the instrument control system's viewmodel.</param>
        /// <param name="sender">The sender of the event</param>
        public IsDetectedEventArgs(bool value, [CallerMemberName] string propertyName = null, object sender = null) : base(value, propertyName, sender)
        {
        }
    }
}
