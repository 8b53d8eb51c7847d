using System.Runtime.CompilerServices;
using Belrador.IMS.Enums;
using Belrador.MVVM.Events;

namespace Belrador.IMS.Events
{
    /// <summary>
    /// Integer position args. The property name falls back to the calling member's name through
    /// CallerMemberName.
    /// </summary>
    public class PositionChangedEventArgs : GenericChangedEventArgs<int>
    {
        #region Constructor
        /// <summary>
        /// This is the default constructor to be used by the page editor.
        /// </summary>
        public PositionChangedEventArgs() { }

        /// <summary>
        /// This is the constructor which takes in three required parameters, the new position, the property name for filtering,
        /// and the instrument that is has been setup for the sending of this event.
        /// </summary>
        /// <param name="value">The new position.</param>
        /// <param name="propertyName">The property of the instrument that is being changed as well as the filter for this event.</param>
        /// <param name="sender">The instrument setup for sending this event.</param>
        public PositionChangedEventArgs(int value, [CallerMemberName] string propertyName = null, object sender = null)
            : base(value, propertyName, sender)
        { }
        #endregion
    }
}
