/*
 * Publishes an IProcessCommands instance on ProcessCommandsInjectionEvent, tagged with the process
 * name and optional group set at construction. This gives receivers a whole command set for a
 * process rather than a single command. CreateEventArgs builds the payload from those values.
 */
using Belrador.MVVM.Modules.ApplicationStatus.Publishers.Base;
using Belrador.MVVM.Modules.CommandInjection.Events;
using Belrador.MVVM.Process.Commands;
using Prism.Events;

namespace Belrador.MVVM.Modules.CommandInjection.Models
{
    public sealed class ProcessCommandsInjector : ProcessFilteredPubBase<ProcessCommandsInjectionEvent, ProcessCommandsInjectionEventArgs, IProcessCommands>
    {
        public ProcessCommandsInjector(EventAggregator eventAggregator, string processName, string processGroup = null)
            : base(eventAggregator, processName, processGroup)
        {
        }

        protected override ProcessCommandsInjectionEventArgs CreateEventArgs(IProcessCommands value, string filter, string propertyName = null, object sender = null)
        {
            // Uses the Filter and ProcessGroup properties held by the base publisher as the tags
            // on the payload.
            return new ProcessCommandsInjectionEventArgs(value, Filter, ProcessGroup);
        }
    }
}
