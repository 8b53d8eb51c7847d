using System;
using Belrador.MVVM.Modules.ApplicationStatus.Events.Base;
using Belrador.MVVM.Process.Commands;

namespace Belrador.MVVM.Modules.CommandInjection.Events
{
    /// <summary>
    /// Defines data sent to ProcessCommandsInjectionEvent
    /// </summary>
    public class ProcessCommandsInjectionEventArgs : ProcessFilteredEventArgsBase<IProcessCommands>
    {
        /// <summary>
        /// Instantiates an empty instance of ProcessCommandsInjectionEventArgs
        /// </summary>
        public ProcessCommandsInjectionEventArgs()
            : base()
        {
        }

        /// <summary>
        /// Instantiates an instance of ProcessCommandsInjectionEventArgs
        /// </summary>
        /// <param name="processCommands"></param>
        /// <param name="processName"></param>
        /// <param name="processGroup"></param>
        /// <param name="propertyName"></param>
        /// <param name="sender"></param>
        public ProcessCommandsInjectionEventArgs(IProcessCommands processCommands, string processName, string processGroup = null,
            string propertyName = null, Object sender = null)
            : base(processCommands, processName, processGroup, propertyName, sender)
        {
        }
    }
}
