/*
 * Tracks which dilution validation errors are currently raised, as ten bindable flags, and turns
 * them into a single message. Each flag setter notifies for itself and, only when the value
 * actually changed, for the computed IsDilutionError, so a bound view refreshes the aggregate as
 * well. GetHighestPriorityErrorMessage reports just the first raised flag in a fixed priority
 * order. The constructor and ResetAllErrors both clear every flag through the same Initialize
 * routine.
 */
using Belrador.Common.Dictionaries;
using ValleTor.Models.Channels;
using Prism.Events;
using Prism.Mvvm;
using System;
using System.Linq.Expressions;

namespace ValleTor.Models.Methods
{
    internal class DilutionErrorHandler : BindableBase
    {
        /// <summary>
        /// Backing fields for the flags; they are written only through the property setters, never
        /// directly.
        /// </summary>
        private bool _IsDiluentOnlyError;
        private bool _IsMaxFinalPsiaError;
        private bool _IsMethodAndConfigMismatchError;
        private bool _IsMinFinalPsiaError;
        private bool _IsMinTargetPsidError;
        private bool _IsNewMethodLoadRequiredError;
        private bool _IsStartPsiaAboveMaxError;
        private bool _IsStartPsiaAboveTargetPsiaError;
        private bool _IsStartPsiaOutsideTopOffRangeError;
        private bool _IsDilutionFactorTooLowError;

        internal DilutionErrorHandler()
        {
            Initialize();
        }

        internal bool IsDiluentOnlyError
        {
            get => _IsDiluentOnlyError;
            // SetProperty returns true only on a real change; IsDilutionError has no backing
            // field, so without this extra notification bindings to it would go stale. Every flag
            // setter below follows the same pattern.
            set { if (SetProperty(ref _IsDiluentOnlyError, value)) OnPropertyChanged(() => IsDilutionError); }
        }

        internal bool IsDilutionFactorTooLowError
        {
            get => _IsDilutionFactorTooLowError;
            set { if (SetProperty(ref _IsDilutionFactorTooLowError, value)) OnPropertyChanged(() => IsDilutionError); }
        }

        /// <summary>
        /// Recomputed from the ten flags on every read.
        /// </summary>
        internal bool IsDilutionError => GetIsAnyDilutionError();

        internal bool IsMaxFinalPsiaError
        {
            get => _IsMaxFinalPsiaError;
            set { if (SetProperty(ref _IsMaxFinalPsiaError, value)) OnPropertyChanged(() => IsDilutionError); }
        }

        internal bool IsMethodAndConfigMismatchError
        {
            get => _IsMethodAndConfigMismatchError;
            set { if (SetProperty(ref _IsMethodAndConfigMismatchError, value)) OnPropertyChanged(() => IsDilutionError); }
        }

        internal bool IsMinFinalPsiaError
        {
            get => _IsMinFinalPsiaError;
            set { if (SetProperty(ref _IsMinFinalPsiaError, value)) OnPropertyChanged(() => IsDilutionError); }
        }

        internal bool IsMinTargetPsidError
        {
            get => _IsMinTargetPsidError;
            set { if (SetProperty(ref _IsMinTargetPsidError, value)) OnPropertyChanged(() => IsDilutionError); }
        }

        internal bool IsNewMethodLoadRequiredError
        {
            get => _IsNewMethodLoadRequiredError;
            set { if (SetProperty(ref _IsNewMethodLoadRequiredError, value)) OnPropertyChanged(() => IsDilutionError); }
        }

        internal bool IsStartPsiaAboveMaxError
        {
            get => _IsStartPsiaAboveMaxError;
            set { if (SetProperty(ref _IsStartPsiaAboveMaxError, value)) OnPropertyChanged(() => IsDilutionError); }
        }

        internal bool IsStartPsiaAboveTargetPsiaError
        {
            get => _IsStartPsiaAboveTargetPsiaError;
            set { if (SetProperty(ref _IsStartPsiaAboveTargetPsiaError, value)) OnPropertyChanged(() => IsDilutionError); }
        }

        internal bool IsStartPsiaOutsideTopOffRangeError
        {
            get => _IsStartPsiaOutsideTopOffRangeError;
            set { if (SetProperty(ref _IsStartPsiaOutsideTopOffRangeError, value)) OnPropertyChanged(() => IsDilutionError); }
        }

        /// <summary>
        /// Priority runs new-method-load, config mismatch, start above target, minimum final,
        /// maximum final, start above maximum, top-off range, minimum target psid, diluent-only,
        /// then factor too low; code 408 is checked before 407, and only code 400 passes the extra
        /// "Warning" argument. Example: with the diluent-only and minimum final psia flags both
        /// raised, code 403 is returned.
        /// </summary>
        internal string GetHighestPriorityErrorMessage()
        {
            // No raised flag means no message.
            if (!IsDilutionError)
            {
                return String.Empty;
            }
            else if (IsNewMethodLoadRequiredError)
            {
                return ErrorDictionary.GetErrorMessage(400, "Warning");
            }
            else if (IsMethodAndConfigMismatchError)
            {
                return ErrorDictionary.GetErrorMessage(401);
            }
            else if (IsStartPsiaAboveTargetPsiaError)
            {
                return ErrorDictionary.GetErrorMessage(402);
            }
            else if (IsMinFinalPsiaError)
            {
                return ErrorDictionary.GetErrorMessage(403);
            }
            else if (IsMaxFinalPsiaError)
            {
                return ErrorDictionary.GetErrorMessage(404);
            }
            else if (IsStartPsiaAboveMaxError)
            {
                return ErrorDictionary.GetErrorMessage(408);
            }
            else if (IsStartPsiaOutsideTopOffRangeError)
            {
                return ErrorDictionary.GetErrorMessage(407);
            }
            else if (IsMinTargetPsidError)
            {
                return ErrorDictionary.GetErrorMessage(405);
            }
            else if (IsDiluentOnlyError)
            {
                return ErrorDictionary.GetErrorMessage(406);
            }
            else if (IsDilutionFactorTooLowError)
            {
                return ErrorDictionary.GetErrorMessage(409);
            }
            else
            {
                return String.Empty;
            }
        }

        internal void ResetAllErrors()
        {
            Initialize();
        }

        /// <summary>
        /// True when any of the ten flags is raised; the order of checks has no effect here, unlike
        /// in GetHighestPriorityErrorMessage.
        /// </summary>
        private bool GetIsAnyDilutionError()
        {
            if (IsStartPsiaAboveTargetPsiaError)
            {
                return true;
            }
            else if (IsStartPsiaAboveMaxError)
            {
                return true;
            }
            else if (IsStartPsiaOutsideTopOffRangeError)
            {
                return true;
            }
            else if (IsMinTargetPsidError)
            {
                return true;
            }
            else if (IsMinFinalPsiaError)
            {
                return true;
            }
            else if (IsMethodAndConfigMismatchError)
            {
                return true;
            }
            else if (IsNewMethodLoadRequiredError)
            {
                return true;
            }
            else if (IsMaxFinalPsiaError)
            {
                return true;
            }
            else if (IsDiluentOnlyError)
            {
                return true;
            }
            else if (IsDilutionFactorTooLowError) return true; else return false;
        }

        /// <summary>
        /// Assigns through the properties rather than the fields, so each flag that was true raises
        /// its own change and an IsDilutionError change; on construction the fields already hold
        /// false, and nothing is raised.
        /// </summary>
        private void Initialize()
        {
            IsStartPsiaAboveTargetPsiaError = false;
            IsStartPsiaAboveMaxError = false;
            IsStartPsiaOutsideTopOffRangeError = false;
            IsMinFinalPsiaError = false;
            IsMaxFinalPsiaError = false;
            IsMinTargetPsidError = false;
            IsMethodAndConfigMismatchError = false;
            IsNewMethodLoadRequiredError = false;
            IsDiluentOnlyError = false;
            IsDilutionFactorTooLowError = false;
        }
    }
}
