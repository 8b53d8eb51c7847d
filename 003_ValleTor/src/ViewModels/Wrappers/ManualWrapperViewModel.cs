/*
 * Exposes the manual-run commands, view model and status of a CoreViewModel to a view. Only
 * IsManualInProgress and ManualErrorMessage are relayed from the core, and only IsManualError from
 * its ManualErrorHandler. The command and ManualViewModel properties therefore get no change
 * notices from this class.
 */
namespace ValleTor.ViewModels.Wrappers
{
    using Belrador.MVVM.Commands;
    using ValleTor.ViewModels.Core;
    using ValleTor.ViewModels.Manual;
    using Prism.Mvvm;
    using System.ComponentModel;
    using System.Windows;

    public class ManualWrapperViewModel : BindableBase
    {
        #region Constructors

        public ManualWrapperViewModel()
        {
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
            }
        }

        /// <summary>
        /// The ManualErrorHandler subscription stays tied to the handler instance held at
        /// construction.
        /// </summary>
        public ManualWrapperViewModel(CoreViewModel coreViewModel)
        {
            _CoreViewModel = coreViewModel;
            _CoreViewModel.PropertyChanged += CoreViewModel_PropertyChanged;
            CoreViewModel.ManualErrorHandler.PropertyChanged += ManualErrorHandler_PropertyChanged;
        }

        #endregion Constructors

        #region Delegate Handlers

        /// <summary>
        /// Changes to any other core property are dropped.
        /// </summary>
        private void CoreViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("IsManualInProgress"))
            {
                OnPropertyChanged(e.PropertyName);
            }
            else if (e.PropertyName.Equals("ManualErrorMessage"))
            {
                OnPropertyChanged(e.PropertyName);
            }
        }

        private void ManualErrorHandler_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("IsManualError"))
            {
                OnPropertyChanged(e.PropertyName);
            }
        }

        #endregion Delegate Handlers

        #region Data

        private CoreViewModel _CoreViewModel;

        #endregion Data

        #region Properties

        public BelradorCommand AbortManualCommand
        {
            get
            {
                return CoreViewModel.AbortManualCommand;
            }
        }

        public bool IsManualError
        {
            get
            {
                return CoreViewModel.ManualErrorHandler.IsManualError;
            }
        }

        public bool IsManualInProgress
        {
            get
            {
                return CoreViewModel.IsManualInProgress;
            }
        }

        public string ManualErrorMessage
        {
            get
            {
                return CoreViewModel.ManualErrorMessage;
            }
        }

        public ManualViewModel ManualViewModel
        {
            get
            {
                return CoreViewModel.ManualViewModel;
            }
        }

        public BelradorCommand StartManualCommand
        {
            get
            {
                return CoreViewModel.StartManualCommand;
            }
        }

        #endregion Properties

        #region Dependencies

        /// <summary>
        /// Returns null after the parameterless constructor, so every property then throws
        /// NullReferenceException.
        /// </summary>
        private CoreViewModel CoreViewModel
        {
            get
            {
                return _CoreViewModel;
            }
        }

        #endregion Dependencies
    }
}
