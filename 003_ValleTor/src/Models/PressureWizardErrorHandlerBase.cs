/*
 * Base class for pressure wizard error tracking. It holds seven independent boolean flags, and
 * each one raises a change of the computed IsPressurizeError whenever it flips. IsPressurizeError
 * is true when any flag is set. Derived classes decide which message wins in
 * GetHighestPriorityErrorMessage, and they may extend Initialize, which both the constructor and
 * ResetAllErrors call to clear the flags.
 */
using Prism.Mvvm;

namespace ValleTor.Models
{
    //ValleTor.Models.PressureWizardErrorHandlerBase
    internal abstract class PressureWizardErrorHandlerBase : BindableBase
    {
        private bool _IsNoContainerChosenError;
        private bool _IsNoFactorChosenError;
        private bool _IsNoPressurizeChosenError;
        private bool _IsTargetPsiaAboveGlassMaxError;
        private bool _IsTargetPsiaAboveMaxError;
        private bool _IsTargetPsiaBelowCurrentPsiaError;
        private bool _IsTargetPsiaBelowMinError;




        #region construction / destruction
        /// <summary>
        /// Initialize is virtual and is called here, so a derived override runs before the derived
        /// constructor body. An override must not rely on state that body sets up.
        /// </summary>
        internal PressureWizardErrorHandlerBase()
        {
            Initialize();
        }
        #endregion

        /// <summary>
        /// All seven flags follow this pattern: SetProperty returns true only on an actual change,
        /// and only then is IsPressurizeError raised. Setting a flag to its current value notifies
        /// nobody.
        /// </summary>
        internal bool IsNoContainerChosenError
        {
            get { return _IsNoContainerChosenError; }
            set
            {
                if (SetProperty<bool>(ref _IsNoContainerChosenError, value, "IsNoContainerChosenError"))
                    OnPropertyChanged(() => IsPressurizeError);
            }
        }
        internal bool IsNoFactorChosenError
        {
            get { return _IsNoFactorChosenError; }
            set
            {
                if (SetProperty<bool>(ref _IsNoFactorChosenError, value, "IsNoFactorChosenError"))
                    OnPropertyChanged(() => IsPressurizeError);
            }
        }
        internal bool IsNoPressurizeChosenError
        {
            get { return _IsNoPressurizeChosenError; }
            set
            {
                if (SetProperty<bool>(ref _IsNoPressurizeChosenError, value, "IsNoPressurizeChosenError"))
                    OnPropertyChanged(() => IsPressurizeError);
            }
        }
        /// <summary>
        /// Virtual, so a derived handler can widen the aggregate with its own flags. The flag
        /// setters here still raise its change.
        /// </summary>
        internal virtual bool IsPressurizeError
        { 
            get { return GetIsAnyPressurizeError(); } 
        }
        internal bool IsTargetPsiaAboveGlassMaxError
        {
            get { return _IsTargetPsiaAboveGlassMaxError; }
            set
            {
                if (SetProperty<bool>(ref _IsTargetPsiaAboveGlassMaxError, value, "IsTargetPsiaAboveGlassMaxError"))
                    OnPropertyChanged(() => IsPressurizeError);
            }
        }
        internal bool IsTargetPsiaAboveMaxError
        {
            get { return _IsTargetPsiaAboveMaxError; }
            set
            {
                if (SetProperty<bool>(ref _IsTargetPsiaAboveMaxError, value, "IsTargetPsiaAboveMaxError"))
                    OnPropertyChanged(() => IsPressurizeError);
            }
        }
        internal bool IsTargetPsiaBelowCurrentPsiaError
        {
            get { return _IsTargetPsiaBelowCurrentPsiaError; }
            set
            {
                if (SetProperty<bool>(ref _IsTargetPsiaBelowCurrentPsiaError, value, "IsTargetPsiaBelowCurrentPsiaError"))
                    OnPropertyChanged(() => IsPressurizeError);
            }
        }
        internal bool IsTargetPsiaBelowMinError
        {
            get { return _IsTargetPsiaBelowMinError; }
            set
            {
                if (SetProperty<bool>(ref _IsTargetPsiaBelowMinError, value, "IsTargetPsiaBelowMinError"))
                    OnPropertyChanged(() => IsPressurizeError);
            }
        }

        internal abstract string GetHighestPriorityErrorMessage();
        internal virtual void ResetAllErrors()
        {
            Initialize();
        }
        /// <summary>
        /// Setting each flag to false raises notifications only for flags that were true. On a
        /// fresh instance, nothing fires.
        /// </summary>
        protected virtual void Initialize()
        {
            IsNoContainerChosenError = false;
            IsNoPressurizeChosenError = false;
            IsNoFactorChosenError = false;
            IsTargetPsiaBelowMinError = false;
            IsTargetPsiaAboveGlassMaxError = false;
            IsTargetPsiaAboveMaxError = false;
            IsTargetPsiaBelowCurrentPsiaError = false;
        }

        /// <summary>
        /// Returns true if any of the seven flags is set. The order of the checks does not affect
        /// the result, only how soon it returns.
        /// </summary>
        private bool GetIsAnyPressurizeError()
        {
            if (IsNoContainerChosenError)
            {
                return true;
            }
            else if (IsNoPressurizeChosenError)
            {
                return true;
            }
            else if (IsNoFactorChosenError)
            {
                return true;
            }
            else if (IsTargetPsiaBelowMinError)
            {
                return true;
            }
            else if (IsTargetPsiaAboveGlassMaxError)
            {
                return true;
            }
            else if (IsTargetPsiaAboveMaxError)
            {
                return true;
            }
            else if (IsTargetPsiaBelowCurrentPsiaError)
            {
                return true;
            }

            return false;
        }

    }
}
