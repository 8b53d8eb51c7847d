using System;
using Belrador.MVVM.Events;

namespace Belrador.MVVM.Modules.ApplicationStatus.Events
{
    /// <summary>
    /// Defines data sent out by the ApplicationStartChangedEvent object
    /// </summary>
    public class ApplicationStartChangedEventArgs : GenericChangedEventArgs<DateTime>
    {
        #region Ctor
        /// <summary>
        /// Instantiates an empty instance of the ApplicationStartChangedEventArgs class
        /// </summary>
        public ApplicationStartChangedEventArgs()
            : base()
        {
        }

        /// <summary>
        /// Instantiates an instance of the ApplicationStartedChangedEventArgs class with a value.  
        /// The property name is set internally to "ApplicationStart"
        /// </summary>
        /// <param name="value"></param>
        /// <param name="sender"></param>
        public ApplicationStartChangedEventArgs(DateTime value, object sender = null)
            : base(value, @"ApplicationStart", sender)
        {
        }
        #endregion  //Ctor
    }
}
