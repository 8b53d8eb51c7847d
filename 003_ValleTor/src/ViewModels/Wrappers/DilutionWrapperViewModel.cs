/*
 * Presents the dilution step's commands, status flags, error text and current MethodViewModel to a
 * view, each read from a shared CoreViewModel at call time. Unlike the sibling wrappers, it
 * derives from BelradorViewModelBase, takes its design flag from that base, and reaches the core
 * through a getter that throws when no core model was supplied. The core constructor subscribes to
 * the core's PropertyChanged and hands every change name to OnPropertyChanged, so the pass-through
 * members are reread whenever the core reports them.
 */
using System;
using System.ComponentModel;
using System.Windows;

using Belrador.MVVM.Commands;
using Belrador.MVVM.ViewModels.Base;

using ValleTor.ViewModels.Core;

using ValleTor.ViewModels.Instruments;
using ValleTor.ViewModels.Methods;

using Prism.Mvvm;

namespace ValleTor.ViewModels.Wrappers
{
    /// <summary>
    /// Wrapper Contains dilution data
    /// </summary>
    public class DilutionWrapperViewModel : BelradorViewModelBase
    {
        #region - Fields -
        
        private CoreViewModel _CoreViewModel;
        #endregion - Fields -

        #region - Construction and Initialization -

        /// <summary>
        /// Default constructor
        /// </summary>
        public DilutionWrapperViewModel()
        {
            // IsDesignTime comes from the base class. The branch is empty, so this constructor
            // leaves the core unset in every case.
            if (IsDesignTime)
            {
                // intentionally left blank
            }
        }
        /// <summary>
        /// Core constructor
        /// </summary>
        /// <param name="coreViewModel">CoreViewModel for DataContext</param>
        public DilutionWrapperViewModel(CoreViewModel coreViewModel)
        {
            _CoreViewModel = coreViewModel;
            _CoreViewModel.PropertyChanged += CoreViewModel_PropertyChanged;
        }
        #endregion - Construction and Initialization -

        #region - Properties -
        #region - Dilution Methods -

        public BelradorCommand AbortDilutionCommand
        {
            get { return CoreViewModel.AbortDilutionCommand; }
        }

        public string DilutionErrorMessage
        {
            get { return CoreViewModel.DilutionErrorMessage; }
        }

        public BelradorCommand FileNewCommand
        {
            get { return CoreViewModel.FileNewCommand; }
        }

        /// <summary>
        /// Read live from the core. The view learns of a change only through the forwarded
        /// notification of the same name, as with IsDilutionRunPartial below.
        /// </summary>
        public bool IsDilutionRunComplete
        {
            get { return CoreViewModel.IsDilutionRunComplete; }
        }


        public bool IsDilutionRunPartial
        {
            get { return CoreViewModel.IsDilutionRunPartial; }
        }

        public bool IsMethodAndConfigMismatchError
        {
            get { return CoreViewModel.IsMethodAndConfigMismatchError; }
        }

        /// <summary>
        /// Reads the field directly, bypassing the guarding CoreViewModel getter.
        /// </summary>
        public bool IsSkipVisible
        {
            get { return _CoreViewModel.IsSkipVisible; }
        }

        public MethodViewModel MethodViewModel
        {
            get { return CoreViewModel.MethodViewModel; }
        }

        public BelradorCommand SkipDilutionCommand
        {
            get { return CoreViewModel.SkipDilutionCommand; }
        }

        public BelradorCommand StartDilutionCommand
        {
            get { return CoreViewModel.StartDilutionCommand; }
        }

        #endregion - Dilution Methods -

        #endregion - Properties -

        #region - Property Proxies -

        /// <summary>
        /// private getter for _CoreViewModel members
        /// </summary>
        private CoreViewModel CoreViewModel
        {
            // Every pass-through except IsSkipVisible goes through here. An instance built with
            // the parameterless constructor therefore throws with this message instead of
            // returning defaults.
            get
            {
                if (_CoreViewModel != null)
                    return _CoreViewModel;
                throw new NullReferenceException("CoreViewModel cannot be null");
            }
        }
        #endregion - Property Proxies -


        /// <summary>
        /// Each core name is passed on unchanged, so a core change of IsDilutionRunComplete makes
        /// bindings reread this wrapper's IsDilutionRunComplete.
        /// </summary>
        private void CoreViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.OnPropertyChanged(e.PropertyName);
        }
    }
}
