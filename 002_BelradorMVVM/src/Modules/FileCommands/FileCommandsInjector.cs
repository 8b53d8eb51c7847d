using System;
using Belrador.MVVM.Models.Base;
using Prism.Events;
using Belrador.MVVM.Modules.CommandInjection.Models;
using Belrador.MVVM.Modules.FileCommands;

namespace Belrador.MVVM.Modules.FileCommands
{
    /// <summary>
    /// Defines a class that injects extended file commands into the app
    /// </summary>
    public sealed class FileCommandsInjector : EventAggregatorBindableBase, IDisposable
    {
        #region Fields
        private string _GroupName; //Holds value of GroupName property
        private string _ViewModelName; //Holds value of ViewModelName property
        private bool _Disposed; //Holds value of Disposed property 
        #endregion  //Fields

        #region Ctor
        /// <summary>
        /// Instantiates an instance of FileCommandsInjector
        /// </summary>
        /// <param name="eventAggregator"></param>
        /// <param name="viewModelName"></param>
        /// <param name="groupName"></param>
        public FileCommandsInjector(EventAggregator eventAggregator, string viewModelName, string groupName = null)
            : base(eventAggregator)
        {
            // The view model name and group are stored for use on each SetValue call and are
            // passed unchanged to every CommandInjector it creates.
            _ViewModelName = viewModelName;
            _GroupName = groupName;
        }
        #endregion  //Ctor

        #region Methods/Public
        /// <summary>
        /// Sets the value of the file commands
        /// </summary>
        /// <param name="fileCommands"></param>
        public void SetValue(IFileCommands fileCommands)
        {
            // Each command is published through its own short-lived CommandInjector keyed by the
            // property name, so the name string must match the one the FileCommandsViewModel
            // subscribes with.
            using (var fileCommander = new CommandInjector(EventAggregator, @"LoadDefaultCommand", _ViewModelName, _GroupName))
            {
                fileCommander.SetValue(fileCommands.LoadDefaultCommand);
            }

            using (var fileCommander = new CommandInjector(EventAggregator, @"SaveDefaultCommand", _ViewModelName, _GroupName))
            {
                fileCommander.SetValue(fileCommands.SaveDefaultCommand);
            }

            using (var fileCommander = new CommandInjector(EventAggregator, @"LoadCommand", _ViewModelName, _GroupName))
            {
                fileCommander.SetValue(fileCommands.LoadCommand);
            }

            using (var fileCommander = new CommandInjector(EventAggregator, @"SaveCommand", _ViewModelName, _GroupName))
            {
                fileCommander.SetValue(fileCommands.SaveCommand);
            }
        }
        #endregion  //Methods/Public

        #region Methods/Private
        /// <summary>
        /// The finalizer only runs the shared disposal path with disposing false; there is nothing
        /// unmanaged to release.
        /// </summary>
        ~FileCommandsInjector()
        {
            Dispose(false);
        }

        /// <summary>
        /// Disposes the instance
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // Repeated Dispose calls return here, so the event aggregator is cleared only once.
            if (_Disposed) { return; }

            if (disposing)
            {
                //no managed to dispose of
            }

            //no unmanaged resources to free

            SetEventAggregator(null);

            // Set last so that a failure while clearing the aggregator leaves the instance able to
            // retry disposal.
            _Disposed = true;
        }
        #endregion  //Methods/Private
    }
}
