using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Belrador.MVVM.Commands;

namespace Belrador.MVVM.Process.Commands
{
    /// <summary>
    /// Start runs the start delegate on a worker thread (it runs a whole process and blocks), and
    /// can run while canStart() allows it and no run of its own is going. Stop and Skip are
    /// enabled while a run is going and only raise their events; the owner stops or skips its step.
    /// </summary>
    public class ProcessCommands : IProcessCommands
    {
        #region Fields
        private readonly Func<object, bool> _Start;
        private readonly Func<bool> _CanStart;
        private volatile bool _IsRunning;
        #endregion

        #region Ctor
        public ProcessCommands(Func<object, bool> start, Func<bool> canStart)
        {
            _Start = start;
            _CanStart = canStart;
            StartCommand = new BelradorCommand(StartExecute, StartCanExecute);
            StopCommand = new BelradorCommand(StopExecute, IsRunningCanExecute);
            SkipCommand = new BelradorCommand(SkipExecute, IsRunningCanExecute);
        }
        #endregion

        #region Events
        public event EventHandler StopCommandExecuted;
        public event EventHandler SkipCommandExecuted;
        #endregion

        #region Properties
        public BelradorCommand StartCommand { get; private set; }
        public BelradorCommand StopCommand { get; private set; }
        public BelradorCommand SkipCommand { get; private set; }
        #endregion

        #region Methods
        private bool StartCanExecute(object arg)
        {
            return !_IsRunning && (_CanStart == null || _CanStart());
        }

        private bool IsRunningCanExecute(object arg)
        {
            return _IsRunning;
        }

        private void StartExecute(object arg)
        {
            if (!StartCanExecute(arg)) return;

            SetIsRunning(true);
            Task.Run(() =>
            {
                try
                {
                    _Start(arg);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex);
                }
                finally
                {
                    SetIsRunning(false);
                }
            });
        }

        private void StopExecute(object arg)
        {
            var handler = StopCommandExecuted;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        private void SkipExecute(object arg)
        {
            var handler = SkipCommandExecuted;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        private void SetIsRunning(bool isRunning)
        {
            _IsRunning = isRunning;
            StartCommand.RaiseCanExecuteChanged();
            StopCommand.RaiseCanExecuteChanged();
            SkipCommand.RaiseCanExecuteChanged();
        }
        #endregion
    }
}
