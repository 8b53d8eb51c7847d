/*
 * Computes derived values for one ChannelMethodModel and writes them back onto it: dilution
 * factor, error ratio, final and target concentrations, and a reset to defaults. Concentrations
 * are first scaled to parts per trillion by ConvertToPartsPerTrillion, which the dilution factor
 * and target concentration paths both use. The dilution factor is derived from
 * TargetConcentration, and the target concentration is derived from DilutionFactor, so each result
 * depends on which of the two ran last. The Try methods return false and write nothing when a
 * precondition fails.
 */
using Belrador.Common.Dictionaries;
using Belrador.Common.Infrastructure.Enums;
using ValleTor.Models.Channels;
using Prism.Events;
using System;

namespace ValleTor.Models.Methods
{
    internal static class ChannelMethodHelper
    {
        #region Private Numeric Constants
        const double BILLION = 1e9;
        const double HUNDRED = 100;
        const double MILLION = 1e6;
        const double THOUSAND = 1000;
        const double TRILLION = 1e12;
        #endregion

        /// <summary>
        /// Requires FinalPsia not below InitialPsia (equal passes), and a positive
        /// InitialConcentration and FinalDilution; the FinalDilution check keeps the division in
        /// TryCalculateAndSetFinalConcentration away from zero and negative divisors.
        /// </summary>
        internal static bool AreFinalConcentrationPrerequisitesValid(ChannelMethodModel channelMethod)
        {
            if (channelMethod.FinalPsia < channelMethod.InitialPsia)
            {
                return false;
            }
            if (channelMethod.InitialConcentration <= 0.0)
            {
                return false;
            }
            if (channelMethod.FinalDilution <= 0.0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A new DilutionFactor is written only for a non-diluent channel whose initial level is
        /// ppb, whose initial and target concentrations differ and whose target is nonzero; every
        /// other case keeps the current factor.
        /// </summary>
        internal static void CalculateAndSetDilutionFactor(ChannelMethodModel channelMethod)
        {
            if (channelMethod == null) return;

            if (GetIsDiluentChannel(channelMethod))
            {
                return;
            }

            if (GetIsInitialAndTargetConcentrationEqual(channelMethod))
            {
                return;
            }

            if (channelMethod.InitialConcentrationLevel != ConcentrationLevels.ppb) return;

            var valueInPpt = ConvertToPartsPerTrillion(channelMethod.InitialConcentration, channelMethod.InitialConcentrationLevel);

            // A TargetConcentration of 0 would yield infinity here, so the current factor is kept.
            if (channelMethod.TargetConcentration == 0.0) return;

            // Example: an initial 5 ppb becomes 5000 ppt; with a target of 0.05 the factor is 5000
            // / 0.05 / 1000 = 100.
            channelMethod.DilutionFactor = (valueInPpt / channelMethod.TargetConcentration) / THOUSAND;
        }

        /// <summary>
        /// ErrorRatio is the relative gap |1 - TargetPsid / FinalPsid|, rounded to three places; a
        /// FinalPsid of 0 sets 0 instead of dividing by zero. Example: target 20 and final 19.5
        /// give |1 - 1.0256| = 0.0256, stored as 0.026.
        /// </summary>
        internal static void CalculateAndSetErrorRatio(ChannelMethodModel channelMethod)
        {
            if (channelMethod.FinalPsid == 0)
            {
                SetErrorRatioToZero(channelMethod);

                return;
            }

            var rawErrorRatio = Math.Abs(1 - (channelMethod.TargetPsid / channelMethod.FinalPsid));

            // Without this, a gap such as 0.0008 would round up to 0.001; anything below that
            // threshold is stored as exactly 0.
            if (rawErrorRatio < 0.001) rawErrorRatio = 0;

            channelMethod.ErrorRatio = Math.Round(rawErrorRatio, 3);
        }

        /// <summary>
        /// Percent is scaled by 1e10 (1 % is 1e-2 of the whole, 1e12 ppt) and ppb by 1000; any
        /// other level returns 0, which makes the target concentration 0.
        /// </summary>
        internal static double ConvertToPartsPerTrillion(double concentration, ConcentrationLevels concentrationLevel)
        {
            switch (concentrationLevel)
            {
                case ConcentrationLevels.percent:

                    return concentration * 1.0E10;

                case ConcentrationLevels.ppb:

                    return concentration * THOUSAND;
            }

            return 0;
        }

        /// <summary>
        /// DilutionFactor returns to 1 rather than 0, so a later target calculation takes the
        /// nonzero-factor branch; InitialConcentration, its level and TargetConcentration are left
        /// as they were.
        /// </summary>
        internal static void ResetChannelMethod(ChannelMethodModel channelMethod)
        {
            channelMethod.DilutionFactor = 1.0;
            channelMethod.Duration = TimeSpan.Zero;
            channelMethod.DurationHours = string.Empty;
            channelMethod.DurationMinutes = string.Empty;
            channelMethod.DurationSeconds = string.Empty;
            channelMethod.ErrorRatio = 0;
            channelMethod.FileName = string.Empty;
            channelMethod.FinalConcentration = 0;
            channelMethod.FinalDilution = 0;
            channelMethod.FinalPsia = 0;
            channelMethod.FinalPsid = 0;
            channelMethod.IsComplete = false;
            channelMethod.IsLocked = false;
            channelMethod.IsMinPsidError = false;
            channelMethod.InitialPsia = 0;
            channelMethod.TargetPsia = 0;
            channelMethod.TargetPsid = 0;
        }
        internal static void SetErrorRatioToZero(ChannelMethodModel channelMethod)
        {
            channelMethod.ErrorRatio = 0.0;
        }

        internal static bool TryCalculateAndSetFinalConcentration(ChannelMethodModel channelMethod)
        {
            if (!AreFinalConcentrationPrerequisitesValid(channelMethod)) return false;

            channelMethod.FinalConcentration = channelMethod.InitialConcentration / channelMethod.FinalDilution;

            return true;
        }

        internal static bool TryCalculateAndSetTargetConcentration(ChannelMethodModel channelMethod)
        {
            // Valve alias 1 marks the diluent channel; it gets no target concentration, and the
            // existing value is kept.
            if (GetIsDiluentChannel(channelMethod)) return false;

            channelMethod.TargetConcentration = CalculateTargetConcentration(channelMethod);

            return true;
        }

        private static double CalculateTargetConcentration(ChannelMethodModel channelMethod)
        {
            // An exact zero factor takes its own path because the nonzero formula divides by the
            // factor.
            if (channelMethod.DilutionFactor.Equals(0))
            {
                return CalculateTargetConcentrationWhenDilutionFactorZero(channelMethod);
            }
            else
            {
                return CalculateTargetConcentrationWhenDilutionFactorNonZero(channelMethod);
            }
        }

        private static double CalculateTargetConcentrationWhenDilutionFactorNonZero(ChannelMethodModel channelMethod)
        {
            var ppt = ConvertToPartsPerTrillion(channelMethod.InitialConcentration,
                channelMethod.InitialConcentrationLevel);

            if (channelMethod.InitialConcentrationLevel.Equals(ConcentrationLevels.percent))
            {
                // For example, 1 % gives 1e10 ppt; with a factor of 100 this is 1e10 / 1 / 1e10 /
                // 100 = 0.01.
                return ppt / (channelMethod.DilutionFactor * 0.01) / 1.0E10 / HUNDRED;
            }
            else
            {
                // Example: 5 ppb is 5000 ppt; with factor 100 this gives 5000 / 1 / 100000 = 0.05,
                // the inverse of the dilution factor example above.
                return ppt / (channelMethod.DilutionFactor * 0.01) / 100000.0;
            }
        }

        /// <summary>
        /// With no factor the unit conversion is simply undone, so the target equals
        /// InitialConcentration in its own unit, or 0 for other levels.
        /// </summary>
        private static double CalculateTargetConcentrationWhenDilutionFactorZero(ChannelMethodModel channelMethod)
        {
            var ppt = ConvertToPartsPerTrillion(channelMethod.InitialConcentration,
                channelMethod.InitialConcentrationLevel);

            if (channelMethod.InitialConcentrationLevel.Equals(ConcentrationLevels.percent))
            {
                return ppt / 1.0E10;
            }
            else
            {
                return ppt / THOUSAND;
            }
        }

        private static bool GetIsDiluentChannel(ChannelMethodModel channelMethod)
        {
            return channelMethod.ValveNumberAlias.Equals(1);
        }

        private static bool GetIsInitialAndTargetConcentrationEqual(ChannelMethodModel channelMethod)
        {
            return channelMethod.InitialConcentration == channelMethod.TargetConcentration;
        }
    }
}
