using System.Runtime.CompilerServices;
using Belrador.MVVM.Events;

namespace Belrador.IMS.Events
{
    /// <summary>
    /// Boolean moving args. The property name defaults to the caller's member name.
    /// </summary>
    public class IsMovingEventArgs : GenericChangedEventArgs<bool>
    {
        public IsMovingEventArgs() { }

        /// <summary>
        /// This is the constructor that takes in all the parameters to tell the event the instrument's communication connectivity.
        /// </summary>
        /// <param name="value">The target value to be set from the event.</param>
        /// <param name="propertyName">The name of a property that has been invoked off the instrument control system's viewmodel.</param>
        /// <param name="sender">The sender of the event</param>
        public IsMovingEventArgs(bool value, [CallerMemberName] string propertyName = null, object sender = null) : base(value, propertyName, sender)
        {
        }
    }
}
