/*
 * Publishes a BelradorCommand on CommandInjectionEvent, tagged with the process name and group
 * given to the base publisher. It also adds a command name that is fixed when the injector is
 * built. CreateEventArgs is the hook that turns a command into the published payload.
 */
using Belrador.MVVM.Commands;
using Belrador.MVVM.Modules.ApplicationStatus.Publishers.Base;
using Belrador.MVVM.Modules.CommandInjection.Events;
using Prism.Events;

namespace Belrador.MVVM.Modules.CommandInjection.Models
{
    public sealed class CommandInjector : ProcessFilteredPubBase<CommandInjectionEvent, CommandInjectionEventArgs, BelradorCommand>
    {
        private string _CommandName;

        public CommandInjector(EventAggregator eventAggregator, string commandName, string processName = null, string processGroup = null)
            : base(eventAggregator, processName, processGroup)
        {
            _CommandName = commandName;
        }

        protected override CommandInjectionEventArgs CreateEventArgs(BelradorCommand value, string filter, string propertyName = null, object sender = null)
        {
            // Every payload from one injector carries the same command name, so a subscriber can
            // pick out this injector's command.
            return new CommandInjectionEventArgs(value, Filter, ProcessGroup, _CommandName);
        }
    }
}
