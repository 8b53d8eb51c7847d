using System;
using System.Threading;
using System.Windows.Input;

namespace Belrador.MVVM.Commands
{
    /// <summary>
    /// An ICommand around an execute delegate and an optional can-execute delegate, with an
    /// enabled flag (Enable/Disable) on top of the can-execute test.
    /// </summary>
    /// <remarks>
    /// isAutomaticRequeryDisabled: false (the default) also hooks CanExecuteChanged to WPF's
    /// CommandManager.RequerySuggested, so the UI re-queries the command by itself; true leaves
    /// re-querying to RaiseCanExecuteChanged calls by the owner.
    /// </remarks>
    public class BelradorCommand : ICommand
    {
        #region Fields
        private readonly Action<object> _Execute;
        private readonly Func<object, bool> _CanExecute;
        private readonly bool _IsAutomaticRequeryDisabled;
        // The thread that made the command (the UI thread); RaiseCanExecuteChanged posts to it.
        private readonly SynchronizationContext _Context = SynchronizationContext.Current;
        private EventHandler _CanExecuteChanged;
        private bool _IsEnabled = true;
        #endregion

        #region Ctor
        public BelradorCommand(Action<object> execute)
            : this(execute, null, false)
        {
        }

        public BelradorCommand(Action<object> execute, Func<object, bool> canExecute)
            : this(execute, canExecute, false)
        {
        }

        public BelradorCommand(Action<object> execute, bool isAutomaticRequeryDisabled)
            : this(execute, null, isAutomaticRequeryDisabled)
        {
        }

        public BelradorCommand(Action<object> execute, Func<object, bool> canExecute, bool isAutomaticRequeryDisabled)
        {
            if (execute == null) throw new ArgumentNullException("execute");
            _Execute = execute;
            _CanExecute = canExecute;
            _IsAutomaticRequeryDisabled = isAutomaticRequeryDisabled;
        }
        #endregion

        #region ICommand
        public event EventHandler CanExecuteChanged
        {
            add
            {
                _CanExecuteChanged += value;
                if (!_IsAutomaticRequeryDisabled) AddToRequerySuggested(value);
            }
            remove
            {
                _CanExecuteChanged -= value;
                if (!_IsAutomaticRequeryDisabled) RemoveFromRequerySuggested(value);
            }
        }

        public bool CanExecute(object parameter)
        {
            return _IsEnabled && (_CanExecute == null || _CanExecute(parameter));
        }

        public void Execute(object parameter)
        {
            _Execute(parameter);
        }
        #endregion

        #region Methods
        public void Disable()
        {
            _IsEnabled = false;
            RaiseCanExecuteChanged();
        }

        public void Enable()
        {
            _IsEnabled = true;
            RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Tells the bound controls to call CanExecute again; from another thread the call is
        /// posted to the thread that made the command.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            var handler = _CanExecuteChanged;
            if (handler == null) return;

            if (_Context == null || _Context == SynchronizationContext.Current)
                handler(this, EventArgs.Empty);
            else
                _Context.Post(_ => handler(this, EventArgs.Empty), null);
        }

        private static void AddToRequerySuggested(EventHandler handler)
        {
            CommandManager.RequerySuggested += handler;
        }

        private static void RemoveFromRequerySuggested(EventHandler handler)
        {
            CommandManager.RequerySuggested -= handler;
        }
        #endregion
    }
}
