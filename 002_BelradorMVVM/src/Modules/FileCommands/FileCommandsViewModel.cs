using Belrador.MVVM.Commands;
using Belrador.MVVM.Messaging;
using Belrador.MVVM.ViewModels.Base;
using Prism.Events;
using Belrador.MVVM.Modules.CommandInjection.ViewModels;

namespace Belrador.MVVM.Modules.FileCommands
{
    /// <summary>
    /// Defines a view model for extended file commands that can be injected with a CommandInjector
    /// </summary>
    public sealed class FileCommandsViewModel : BelradorViewModelBase
    {
        #region Fields
        private BelradorCommand _LoadCommand; //Holds the value of the LoadCommand property
        private CommandInjectorSub _LoadCommandSub; //Holds the value of the LoadCommandSub property
        private BelradorCommand _LoadDefaultCommand; //Holds the value of the LoadDefaultCommand property
        private CommandInjectorSub _LoadDefaultCommandSub; //Holds the value of the LoadDefaultCommandSub property
        private BelradorCommand _SaveCommand; //Holds the value of the SaveCommand property
        private CommandInjectorSub _SaveCommandSub; //Holds the value of the SaveCommandSub property
        private BelradorCommand _SaveDefaultCommand; //Holds the value of the SaveDefaultCommand property
        private CommandInjectorSub _SaveDefaultCommandSub; //Holds the value of the SaveDefaultCommandSub property
        #endregion  //Fields

                #region Ctor
        /// <summary>
        /// Instantiates an instance of FileCommandsViewModel
        /// </summary>
        /// <param name="eventAggregator"></param>
        /// <param name="viewModelInfo"></param>
        public FileCommandsViewModel(EventAggregator eventAggregator, IFileViewModelInfoProvider viewModelInfo)
            : this(eventAggregator, viewModelInfo.GetViewModelName(), viewModelInfo.GetGroupName())
        {
        }

        /// <summary>
        /// Instantiates an instance of FileCommandsViewModel
        /// </summary>
        /// <param name="eventAggregator"></param>
        /// <param name="viewModelName"></param>
        /// <param name="groupName"></param>
        public FileCommandsViewModel(EventAggregator eventAggregator, string viewModelName, string groupName = null)
            : base(eventAggregator)
        {
            // One subscription per command, keyed by the same property names that
            // FileCommandsInjector publishes with; view model name and group are both used as
            // filters.
            _LoadCommandSub = new CommandInjectorSub(eventAggregator, @"LoadCommand", true, viewModelName, true, groupName, true);
            _SaveCommandSub = new CommandInjectorSub(eventAggregator, @"SaveCommand", true, viewModelName, true, groupName, true);
            _LoadDefaultCommandSub = new CommandInjectorSub(eventAggregator, @"LoadDefaultCommand", true, viewModelName, true, groupName, true);
            _SaveDefaultCommandSub = new CommandInjectorSub(eventAggregator, @"SaveDefaultCommand", true, viewModelName, true, groupName, true);

            // Handlers are attached after all four subscriptions exist, so any change notification
            // raised during construction is not seen here.
            _LoadCommandSub.PropertyChanged += _LoadCommandSub_PropertyChanged;
            _SaveCommandSub.PropertyChanged += _SaveCommandSub_PropertyChanged;
            _LoadDefaultCommandSub.PropertyChanged += _LoadDefaultCommandSub_PropertyChanged;
            _SaveDefaultCommandSub.PropertyChanged += _SaveDefaultCommandSub_PropertyChanged;
        }
        #endregion  //Ctor

        #region Properties/Public
        /// <summary>
        /// Gets the LoadCommand
        /// </summary>
        public BelradorCommand LoadCommand
        {
            get { return _LoadCommand; }
            private set { SetProperty(ref _LoadCommand, value); }
        }

        /// <summary>
        /// Gets the LoadDefaultCommand
        /// </summary>
        public BelradorCommand LoadDefaultCommand
        {
            get { return _LoadDefaultCommand; }
            private set { SetProperty(ref _LoadDefaultCommand, value); }
        }

        /// <summary>
        /// Gets the SaveCommand
        /// </summary>
        public BelradorCommand SaveCommand
        {
            get { return _SaveCommand; }
            private set { SetProperty(ref _SaveCommand, value); }
        }

        /// <summary>
        /// Gets the SaveDefaultCommand
        /// </summary>
        public BelradorCommand SaveDefaultCommand
        {
            get { return _SaveDefaultCommand; }
            private set { SetProperty(ref _SaveDefaultCommand, value); }
        }
        #endregion  //Properties/public

        #region Callbacks
        private void _LoadCommandSub_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The first property change copies the injected command and then detaches and disposes
            // the subscription, so each command is taken at most once and later injections are
            // ignored.
            LoadCommand = _LoadCommandSub.Command;
            _LoadCommandSub.PropertyChanged -= _LoadCommandSub_PropertyChanged;
            _LoadCommandSub.Dispose();
        }

        private void _LoadDefaultCommandSub_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Same one-shot pattern as the load command: copy, unsubscribe, then dispose.
            LoadDefaultCommand = _LoadDefaultCommandSub.Command;
            _LoadDefaultCommandSub.PropertyChanged -= _LoadDefaultCommandSub_PropertyChanged;
            _LoadDefaultCommandSub.Dispose();
        }

        private void _SaveCommandSub_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Same one-shot pattern as the load command: copy, unsubscribe, then dispose.
            SaveCommand = _SaveCommandSub.Command;
            _SaveCommandSub.PropertyChanged -= _SaveCommandSub_PropertyChanged;
            _SaveCommandSub.Dispose();
        }

        private void _SaveDefaultCommandSub_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Same one-shot pattern as the load command: copy, unsubscribe, then dispose.
            SaveDefaultCommand = _SaveDefaultCommandSub.Command;
            _SaveDefaultCommandSub.PropertyChanged -= _SaveDefaultCommandSub_PropertyChanged;
            _SaveDefaultCommandSub.Dispose();
        }
        #endregion  //Callbacks
    }
}
