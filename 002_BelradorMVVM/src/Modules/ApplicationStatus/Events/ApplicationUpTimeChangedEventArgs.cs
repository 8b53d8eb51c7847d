using Belrador.MVVM.Events;
using System;

namespace Belrador.MVVM.Modules.ApplicationStatus.Events
{
    /// <summary>
    /// Defines data sent out by the ApplicationUpTimeChangedEvent object
    /// </summary>
    public class ApplicationUpTimeChangedEventArgs : GenericChangedEventArgs<TimeSpan>
    {
        #region Ctor
        /// <summary>
        /// Instantiates an instance of the ApplicationUpTimeChangedEventArgs class
        /// </summary>
        public ApplicationUpTimeChangedEventArgs()
            : base()
        {
        }

        /// <summary>
        /// Instantiates an instance of the ApplicationUpTimeChangedEventArgs class with a value
        /// </summary>
        /// <param name="value"></param>
        /// <param name="propertyName"></param>
        /// <param name="sender"></param>
        public ApplicationUpTimeChangedEventArgs(TimeSpan value, string propertyName = null, object sender = null)
            : base(value, propertyName, sender)
        {
        }
        #endregion  //Ctor
    }
}
