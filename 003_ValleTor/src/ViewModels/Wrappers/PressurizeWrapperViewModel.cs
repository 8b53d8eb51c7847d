/*
 * Passes the pressurize step's start and abort commands, error message and PressurizeViewModel
 * from a shared CoreViewModel to a view. The core constructor subscribes to the core's
 * PropertyChanged and re-raises each event under the same name. This is how the view sees new
 * error text or a replaced PressurizeViewModel. The parameterless constructor does nothing beyond
 * a design-mode check with an empty body.
 */
using System.Windows;
using System.ComponentModel;
using Prism.Mvvm;
using Belrador.MVVM.Commands;
using ValleTor.ViewModels.Core;
using ValleTor.ViewModels.Pressurize;
namespace ValleTor.ViewModels.Wrappers
{
    /// <summary>
    /// Wrapper Contains pressurize data
    /// </summary>
    public class PressurizeWrapperViewModel : BindableBase
    {
        #region - Fields -


        private CoreViewModel _CoreViewModel;
        #endregion - Fields -

        #region - Construction and Initialization -

        /// <summary>
        /// Default constructor
        /// </summary>
        public PressurizeWrapperViewModel()
        {
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                // intentionally left blank
            }
        }

        /// <summary>
        /// Core constructor
        /// </summary>
        /// <param name="coreViewModel">CoreViewModel for DataContext</param>
        public PressurizeWrapperViewModel(CoreViewModel coreViewModel)
        {
            _CoreViewModel = coreViewModel;
            _CoreViewModel.PropertyChanged += CoreViewModel_PropertyChanged;
        }
        #endregion - Construction and Initialization -

        #region - Properties -

        public BelradorCommand AbortPressurizeCommand
        {
            // The field and the CoreViewModel getter return the same reference, so either form
            // reads the same command.
            get { return _CoreViewModel.AbortPressurizeCommand; }
        }

        public string PressurizeErrorMessage
        {
            get { return CoreViewModel.PressurizeErrorMessage; }
        }

        public PressurizeViewModel PressurizeViewModel
        {
            get { return CoreViewModel.PressurizeViewModel; }
        }

        public BelradorCommand StartPressurizeCommand
        {
            get { return _CoreViewModel.StartPressurizeCommand; }
        }
        #endregion - Properties -

        #region - Property Proxies -

        /// <summary>
        /// private getter for _CoreViewModel members
        /// </summary>
        private CoreViewModel CoreViewModel
        {
            get { return _CoreViewModel; }
        }

        #endregion - Property Proxies -


        /// <summary>
        /// Forwards every name, including ones this class has no member for. Those reach listeners
        /// but match no binding here.
        /// </summary>
        private void CoreViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }
    }
}
