/*
 * Chooses the spike step's error message from the base handler's flags plus one of its own, a
 * no-channel-selected flag. That flag is folded into the overridden IsPressurizeError and is
 * checked first, ahead of every inherited flag, with codes 430 to 437. ResetAllErrors and the
 * constructor both go through Initialize, which clears the base flags and then this one.
 */
using Belrador.Common.Dictionaries;
using System.Linq.Expressions;

namespace ValleTor.Models.Spike
{
    internal class SpikeErrorHandler : PressureWizardErrorHandlerBase
    {
        private bool _IsNoChannelSelectedError;

        internal SpikeErrorHandler()
        {
            Initialize();
        }

        internal bool IsNoChannelSelectedError
        {
            get => _IsNoChannelSelectedError;
            set
            {
                // IsPressurizeError includes this flag, so a change here must also be announced
                // for it.
                if (SetProperty(ref _IsNoChannelSelectedError, value))
                {
                    OnPropertyChanged(() => IsPressurizeError);
                }
            }
        }

        /// <summary>
        /// True when the base reports an error or when no channel is selected.
        /// </summary>
        internal override bool IsPressurizeError
        {
            get
            {
                if (base.IsPressurizeError)
                {
                    return true;
                }
                else if (IsNoChannelSelectedError)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// After the channel check, the order matches the pressurize handler's, with codes 430 to
        /// 436 in place of 420 to 426.
        /// </summary>
        internal override string GetHighestPriorityErrorMessage()
        {
            if (!IsPressurizeError)
            {
                return string.Empty;
            }
            else if (IsNoChannelSelectedError)
            {
                return ErrorDictionary.GetErrorMessage(437);
            }
            else if (IsNoContainerChosenError)
            {
                return ErrorDictionary.GetErrorMessage(430);
            }
            else if (IsNoPressurizeChosenError)
            {
                return ErrorDictionary.GetErrorMessage(431);
            }
            else if (IsNoFactorChosenError)
            {
                return ErrorDictionary.GetErrorMessage(432);
            }
            else if (IsTargetPsiaBelowMinError)
            {
                return ErrorDictionary.GetErrorMessage(433);
            }
            else if (IsTargetPsiaAboveGlassMaxError)
            {
                return ErrorDictionary.GetErrorMessage(434);
            }
            else if (IsTargetPsiaAboveMaxError)
            {
                return ErrorDictionary.GetErrorMessage(435);
            }
            else if (IsTargetPsiaBelowCurrentPsiaError)
            {
                return ErrorDictionary.GetErrorMessage(436);
            }
            else
            {
                return string.Empty;
            }
        }
        internal override void ResetAllErrors()
        {
            Initialize();
        }
        /// <summary>
        /// Base flags are cleared first, then the channel flag.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            IsNoChannelSelectedError = false;
        }
    }
}
