/*
 * Supplies a spike view with the start and abort commands, error message and SpikeViewModel held
 * by a shared CoreViewModel. Nothing is copied: each getter reads the core at call time. The
 * core's PropertyChanged events are re-raised here under the same names, so those reads are
 * repeated whenever the core reports a change. Only the core constructor attaches to a core model.
 */
using System.Windows;
using System.ComponentModel;
using Prism.Mvvm;
using Belrador.MVVM.Commands;

using ValleTor.ViewModels.Core;
using ValleTor.ViewModels.Spike;

namespace ValleTor.ViewModels.Wrappers
{
    /// <summary>
    /// Wrapper Contains spike data
    /// </summary>
    public class SpikeWrapperViewModel : BindableBase
    {
        #region - Fields -


        private CoreViewModel _CoreViewModel;
        #endregion - Fields -

        #region - Construction and Initialization -

        /// <summary>
        /// Default constructor
        /// </summary>
        public SpikeWrapperViewModel()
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
        public SpikeWrapperViewModel(CoreViewModel coreViewModel)
        {
            _CoreViewModel = coreViewModel;
            _CoreViewModel.PropertyChanged += CoreViewModel_PropertyChanged;
        }
        #endregion - Construction and Initialization -

        #region - Properties -


        public BelradorCommand AbortSpikeCommand
        {
            // Reads the field directly. CoreViewModel returns the same field, so the two forms
            // behave the same.
            get { return _CoreViewModel.AbortSpikeCommand; }
        }

        public string SpikeErrorMessage
        {
            get { return CoreViewModel.SpikeErrorMessage; }
        }

        public SpikeViewModel SpikeViewModel
        {
            get { return CoreViewModel.SpikeViewModel; }
        }

        public BelradorCommand StartSpikeCommand
        {
            get { return _CoreViewModel.StartSpikeCommand; }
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


        private void CoreViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // For example, a core change of SpikeErrorMessage raises SpikeErrorMessage here, and
            // the view rereads the core's text.
            OnPropertyChanged(e.PropertyName);
        }
    }
}
