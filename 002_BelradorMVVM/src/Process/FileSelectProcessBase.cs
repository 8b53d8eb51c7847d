using System;
using System.IO;
using Belrador.MVVM.Commands;
using Belrador.MVVM.Models.Base;
using Belrador.MVVM.Modules.ApplicationStatus.Publishers;
using Belrador.MVVM.Modules.CommandInjection.Models;
using Belrador.MVVM.Process.Commands;
using Belrador.MVVM.Timers;
using Microsoft.Win32;
using Prism.Events;

namespace Belrador.MVVM.Process
{
    /// <summary>
    /// A process run on a selected file. Start runs PerformProcess on a worker; IsBusy, the start
    /// time and the status go out under the process name and group. Stop aborts and Skip skips
    /// the step PerformWork is running. SelectFile picks the file through an open-file dialog in
    /// the default folder, filtered to the file extension.
    /// </summary>
    public abstract class FileSelectProcessBase : EventAggregatorBindableBase, IFileSelectProcess
    {
        #region Fields
        private readonly ProcessCommands _ProcessCommands;
        private readonly ProcessStatusPublisher _StatusPublisher;
        private readonly IsBusyPublisher _IsBusyPublisher;
        private readonly ProcessStartTimePublisher _StartTimePublisher;
        private readonly string _FileExtension;
        private readonly string _DefaultFolder;
        private TimerBase _CurrentStep;
        private bool _IsBusy;
        private string _SelectedFile;
        #endregion

        #region Ctor
        /// <param name="injectProcessCommands">true publishes the Start/Stop/Skip commands through a
        /// ProcessCommandsInjector under the process name and group.</param>
        protected FileSelectProcessBase(EventAggregator eventAggregator, string processName, string processGroup,
            string fileExtension, string defaultFolder, bool injectProcessCommands)
            : base(eventAggregator)
        {
            _StatusPublisher = new ProcessStatusPublisher(eventAggregator, processName, processGroup);
            _IsBusyPublisher = new IsBusyPublisher(eventAggregator, processName, processGroup);
            _StartTimePublisher = new ProcessStartTimePublisher(eventAggregator, processName, processGroup);
            _FileExtension = fileExtension;
            _DefaultFolder = defaultFolder;
            SelectFileCommand = new BelradorCommand(SelectFileExecute);

            _ProcessCommands = new ProcessCommands(StartProcess, CanStartProcess);
            _ProcessCommands.StopCommandExecuted += ProcessCommands_StopCommandExecuted;
            _ProcessCommands.SkipCommandExecuted += ProcessCommands_SkipCommandExecuted;

            if (injectProcessCommands)
            {
                using (var injector = new ProcessCommandsInjector(eventAggregator, processName, processGroup))
                    injector.SetValue(this);
            }
        }
        #endregion

        #region Events
        public event EventHandler StopCommandExecuted
        {
            add { _ProcessCommands.StopCommandExecuted += value; }
            remove { _ProcessCommands.StopCommandExecuted -= value; }
        }

        public event EventHandler SkipCommandExecuted
        {
            add { _ProcessCommands.SkipCommandExecuted += value; }
            remove { _ProcessCommands.SkipCommandExecuted -= value; }
        }
        #endregion

        #region Properties
        public bool IsBusy
        {
            get { return _IsBusy; }
            private set
            {
                if (SetProperty(ref _IsBusy, value)) _IsBusyPublisher.SetValue(value);
            }
        }

        public string SelectedFile
        {
            get { return _SelectedFile; }
            set
            {
                if (SetProperty(ref _SelectedFile, value)) StartCommand.RaiseCanExecuteChanged();
            }
        }

        public BelradorCommand SelectFileCommand { get; private set; }
        public BelradorCommand StartCommand { get { return _ProcessCommands.StartCommand; } }
        public BelradorCommand StopCommand { get { return _ProcessCommands.StopCommand; } }
        public BelradorCommand SkipCommand { get { return _ProcessCommands.SkipCommand; } }
        #endregion

        #region Methods
        /// <summary>
        /// Runs the process; returns true when it was cancelled.
        /// </summary>
        protected abstract bool PerformProcess(object arg);

        /// <summary>
        /// Ends the run: the process is no longer busy and its start time is cleared.
        /// </summary>
        protected void CleanUp()
        {
            _CurrentStep = null;
            IsBusy = false;
            _StartTimePublisher.ClearValue();
        }

        /// <summary>
        /// Runs the step to its end and disposes it; true when the step succeeded.
        /// </summary>
        protected bool PerformWork(TimerBase step)
        {
            _CurrentStep = step;
            try
            {
                return step.Run();
            }
            finally
            {
                _CurrentStep = null;
                step.Dispose();
            }
        }

        protected void SetStatus(string status)
        {
            _StatusPublisher.SetStatus(status);
        }

        private bool CanStartProcess()
        {
            return !IsBusy && File.Exists(SelectedFile);
        }

        private void SelectFileExecute(object arg)
        {
            var dialog = new OpenFileDialog { InitialDirectory = _DefaultFolder, Filter = string.Format("{0} files (*.{0})|*.{0}", _FileExtension) };
            if (dialog.ShowDialog() == true)
                SelectedFile = dialog.FileName;
        }

        private bool StartProcess(object arg)
        {
            IsBusy = true;
            _StartTimePublisher.SetValue(DateTime.Now);
            try
            {
                return PerformProcess(arg);
            }
            finally
            {
                if (IsBusy) CleanUp();
            }
        }

        private void ProcessCommands_SkipCommandExecuted(object sender, EventArgs e)
        {
            var step = _CurrentStep;
            if (step != null) step.Skip();
        }

        private void ProcessCommands_StopCommandExecuted(object sender, EventArgs e)
        {
            var step = _CurrentStep;
            if (step != null) step.Abort();
        }
        #endregion
    }
}
