/*
 * Exposes the flush commands, the flush view model and the flush error message of a CoreViewModel
 * to a view. Every property change on the core is raised again here under the same name, so each
 * pass-through property refreshes when the core raises that name.
 */
namespace ValleTor.ViewModels.Wrappers
{
    using Belrador.MVVM.Commands;
    using ValleTor.ViewModels.Core;
    using ValleTor.ViewModels.Flush;
    using Prism.Mvvm;
    using System;
    using System.ComponentModel;
    using System.Windows;

    public class FlushWrapperViewModel : BindableBase
    {
        #region Constructors

        /// <summary>
        /// Leaves _CoreViewModel null, so every property then throws through the CoreViewModel
        /// getter below.
        /// </summary>
        public FlushWrapperViewModel()
        {
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
            }
        }

        /// <summary>
        /// A null coreViewModel throws NullReferenceException at the subscription.
        /// </summary>
        public FlushWrapperViewModel(CoreViewModel coreViewModel)
        {
            _CoreViewModel = coreViewModel;
            _CoreViewModel.PropertyChanged += CoreViewModel_PropertyChanged;
        }

        #endregion Constructors

        #region Delegate Handlers

        private void CoreViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }

        #endregion Delegate Handlers

        #region Data

        private CoreViewModel _CoreViewModel;

        #endregion Data

        #region Properties

        public BelradorCommand AbortFlushCommand
        {
            get
            {
                return CoreViewModel.AbortFlushCommand;
            }
        }

        public string FlushErrorMessage
        {
            get
            {
                return CoreViewModel.FlushErrorMessage;
            }
        }

        public FlushViewModel FlushViewModel
        {
            get
            {
                return CoreViewModel.FlushViewModel;
            }
        }

        public BelradorCommand SkipFlushCommand
        {
            get
            {
                return CoreViewModel.SkipFlushCommand;
            }
        }

        public BelradorCommand StartFlushCommand
        {
            get
            {
                return CoreViewModel.StartFlushCommand;
            }
        }

        #endregion Properties

        #region Dependencies

        /// <summary>
        /// Throws NullReferenceException with a message instead of returning null, so a wrapper
        /// built without a core fails on its first property read.
        /// </summary>
        private CoreViewModel CoreViewModel
        {
            get
            {
                if (_CoreViewModel != null) return _CoreViewModel;
                else throw new NullReferenceException("CoreViewModel cannot be null");
            }
        }

        #endregion Dependencies
    }
}
