/*
 * Receives CommandInjectionEvent payloads and keeps the first BelradorCommand that passes this
 * subscriber's filters. OnChangeCallBack checks a one-shot latch before it calls
 * GetDoesFilterMatch. That method tests the command name itself and hands the process name and
 * group to the base class. Once a command is stored, every later event is ignored, so Command is
 * set at most once for each instance.
 */
using Belrador.MVVM.Commands;
using Belrador.MVVM.Modules.ApplicationStatus.ViewModels.Base;
using Belrador.MVVM.Modules.CommandInjection.Events;
using Prism.Events;
using System.Diagnostics;

namespace Belrador.MVVM.Modules.CommandInjection.ViewModels
{
    public sealed class CommandInjectorSub : ProcessFilteredViewModelBase<CommandInjectionEvent, CommandInjectionEventArgs>
    {
        private BelradorCommand _Command;
        /// <summary>
        /// Latch that becomes true after the first matching command is stored. It is never reset.
        /// </summary>
        private bool _HasCommand = false;
        private string _CommandName;
        /// <summary>
        /// When false, events match whatever command name they carry.
        /// </summary>
        private bool _UseCommandName;

        public CommandInjectorSub()
            : base()
        { }

        public CommandInjectorSub(EventAggregator eventAggregator, string commandName, bool useCommandName,
            string processName = null, bool useProcessName = false,
            string processGroup = null, bool useProcessGroup = false)
            : base(eventAggregator, processName, useProcessName, processGroup, useProcessGroup)
        {
            _CommandName = commandName;
            _UseCommandName = useCommandName;
        }

        public BelradorCommand Command
        {
            get { return _Command; }
            private set
            {
                // The diagnostic line is written only when SetProperty reports that the value
                // really changed.
                if (SetProperty(ref _Command, value))
                    Debug.WriteLine(string.Format("Command Name {0}, Use Command Name {1}, Process Name {2}, Use Process Name {3}, Process Group {4}, Use Process Group {5}",
                        _CommandName, _UseCommandName.ToString(), ProcessNameFilter, UseFilter.ToString(), ProcessGroupFilter, UseProcessGroupFilter));
            }
        }

        private bool GetDoesFilterMatch(string commandName, string processName = null, string processGroup = null)
        {
            // The names are compared with ordinal string equality, so "Save" does not match
            // "save", and a null filter name matches only a null event name.
            if (_UseCommandName && _CommandName != commandName)
                return false;

            return base.GetDoesFilterMatch(processName, processGroup);
        }

        protected override void OnChangeCallBack(CommandInjectionEventArgs e)
        {
            // After the first command has been taken, later publications are ignored even if they
            // match.
            if (_HasCommand)
                return;

            if (GetDoesFilterMatch(e.CommandName, e.Filter, e.ProcessGroup))
            {
                Command = e.Value;
                _HasCommand = true;
            }
        }
    }
}
