/*
 * Chooses the message for the pressurize step from its base handler's error flags, returning an
 * empty string when IsPressurizeError is false.
 */
using Belrador.Common.Dictionaries;
using System.Linq.Expressions;

namespace ValleTor.Models.Pressurize
{
    internal class PressurizeErrorHandler : PressureWizardErrorHandlerBase
    {
        internal PressurizeErrorHandler()
        {
        }

        /// <summary>
        /// The first raised flag wins, in the order no container, no pressurize choice, no factor,
        /// target below minimum, above glass maximum, above maximum, below current psia, mapped to
        /// codes 420 to 426.
        /// </summary>
        internal override string GetHighestPriorityErrorMessage()
        {
            if (!IsPressurizeError)
            {
                return string.Empty;
            }
            else if (IsNoContainerChosenError)
            {
                return ErrorDictionary.GetErrorMessage(420);
            }
            else if (IsNoPressurizeChosenError)
            {
                return ErrorDictionary.GetErrorMessage(421);
            }
            else if (IsNoFactorChosenError)
            {
                return ErrorDictionary.GetErrorMessage(422);
            }
            else if (IsTargetPsiaBelowMinError)
            {
                return ErrorDictionary.GetErrorMessage(423);
            }
            else if (IsTargetPsiaAboveGlassMaxError)
            {
                return ErrorDictionary.GetErrorMessage(424);
            }
            else if (IsTargetPsiaAboveMaxError)
            {
                return ErrorDictionary.GetErrorMessage(425);
            }
            else if (IsTargetPsiaBelowCurrentPsiaError)
            {
                return ErrorDictionary.GetErrorMessage(426);
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
