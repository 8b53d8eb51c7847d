/*
 * Event data that carries a BelradorCommand together with the process name and group that
 * subscribers filter on. It also carries an optional command name that a receiver can match as a
 * third filter.
 */
using Belrador.MVVM.Commands;
using Belrador.MVVM.Modules.ApplicationStatus.Events.Base;

namespace Belrador.MVVM.Modules.CommandInjection.Events
{
    public class CommandInjectionEventArgs : ProcessFilteredEventArgsBase<BelradorCommand>
    {
        public CommandInjectionEventArgs()
            : base()
        {
        }

        public CommandInjectionEventArgs(BelradorCommand command, string processName, string processGroup = null,
            string commandName = null, string propertyName = null, object sender = null)
            : base(command, processName, processGroup, propertyName, sender)
        {
            // Only the command name is kept here; every other argument goes to the base class.
            CommandName = commandName;
        }

        public string CommandName { get; private set; }
    }
}
