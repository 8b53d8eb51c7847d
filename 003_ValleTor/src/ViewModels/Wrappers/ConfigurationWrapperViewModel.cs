/*
 * Gives a configuration view the shared CoreViewModel's ConfigurationViewModel and re-raises every
 * core PropertyChanged event under the same name, so a binding to ConfigurationViewModel refreshes
 * when the core replaces it. Only the core constructor wires anything up; the parameterless one
 * leaves the core unset.
 */
using System.Windows;
using System.ComponentModel;
using Prism.Mvvm;
using ValleTor.ViewModels.Core;
using ValleTor.ViewModels.Configuration;
namespace ValleTor.ViewModels.Wrappers
{
    /// <summary>
    /// Wrapper Contains configuration data
    /// </summary>
    public class ConfigurationWrapperViewModel : BindableBase
    {
        #region - Fields -

        private CoreViewModel _CoreViewModel;

        #endregion - Fields -

        #region - Construction and Initialization -

        /// <summary>
        /// Default constructor
        /// </summary>
        public ConfigurationWrapperViewModel()
        {
            // The design-mode branch has an empty body, so an instance from this constructor holds
            // no core model.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                // intentionally left blank
            }
        }

        /// <summary>
        /// Core constructor
        /// </summary>
        /// <param name="coreViewModel">CoreViewModel for DataContext</param>
        public ConfigurationWrapperViewModel(CoreViewModel coreViewModel)
        {
            _CoreViewModel = coreViewModel;
            _CoreViewModel.PropertyChanged += CoreViewModel_PropertyChanged;
        }

        #endregion - Construction and Initialization -

        #region - Properties -

        public ConfigurationViewModel ConfigurationViewModel
        {
            get { return CoreViewModel.ConfigurationViewModel; }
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
        /// Forwarding the name lets the view's ConfigurationViewModel binding update when the core
        /// raises ConfigurationViewModel.
        /// </summary>
        private void CoreViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }
    }
}
