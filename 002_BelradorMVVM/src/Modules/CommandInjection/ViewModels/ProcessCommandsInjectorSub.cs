/*
 * Receives ProcessCommandsInjectionEvent payloads and keeps the first IProcessCommands whose
 * process name and group pass the filters handled by the base view model. A latch field makes the
 * assignment happen once, and every later event is ignored. ProcessCommands exposes the result for
 * binding.
 */
using Belrador.MVVM.Modules.ApplicationStatus.Publishers.Base;
using Belrador.MVVM.Modules.ApplicationStatus.ViewModels.Base;
using Belrador.MVVM.Modules.CommandInjection.Events;
using Belrador.MVVM.Process.Commands;
using Prism.Events;

namespace Belrador.MVVM.Modules.CommandInjection.ViewModels
{
    public sealed class ProcessCommandsInjectorSub : ProcessFilteredViewModelBase<ProcessCommandsInjectionEvent, ProcessCommandsInjectionEventArgs>
    {
        /// <summary>
        /// Set after the first match and never cleared, so ProcessCommands is assigned at most
        /// once.
        /// </summary>
        private bool _HasProcessCommands = false;
        private IProcessCommands _ProcessCommands;

        public ProcessCommandsInjectorSub()
            : base()
        { }

        public ProcessCommandsInjectorSub(EventAggregator eventAggregator, string processName, bool useProcessName,
            string processGroup = null, bool useProcessGroup = false)
            : base(eventAggregator, processName, useProcessName, processGroup, useProcessGroup)
        {
        }

        public IProcessCommands ProcessCommands
        {
            get { return _ProcessCommands; }
            private set
            {
                SetProperty(ref _ProcessCommands, value);
            }
        }

        protected override void OnChangeCallBack(ProcessCommandsInjectionEventArgs e)
        {
            if (_HasProcessCommands)
                return;

            // Matching is done entirely by the base class on the payload's process name and group.
            if (GetDoesFilterMatch(e.Filter, e.ProcessGroup))
            {
                ProcessCommands = e.Value;
                _HasProcessCommands = true;
            }
        }
    }
}
