/*
 * Builds, once, the fixed drop-down list for a sixteen-port valve: the whole positions 1 through
 * 16, sixteen entries, each shown by its display name.
 */
using System.Collections.ObjectModel;
using Belrador.IMS.Enums;
using Belrador.IMS.Models.DropDownOptions.OptionModels;

namespace Belrador.IMS.Models.DropDownOptions.OptionCollections
{
    /// <summary>
    /// The public field below is filled at static initialization, so every binding reads the same
    /// collection instance and sees any change made to it.
    /// </summary>
    public static class SixteenPortValveOptionCollection
    {
        #region Provider
        /// <summary>
        /// This method provides all the sixteen-port valve options for user to select.
        /// </summary>
        /// <returns>It will return an option collection of the SixteenPortValvePositions.</returns>
        private static ObservableCollection<ValvePositionOption> GetSixteenPortValveOptions()
        {
            // Unlike the eight-port list, this one has no placeholder, no Zero and no half
            // positions, so a choice made from it is never Unknown. Each value here is one that
            // ConvertToSixteenPortPosition maps to a matching sixteen-port position, and Sixteen
            // shows "16".
            return new ObservableCollection<ValvePositionOption>
            {
                new ValvePositionOption(CommonValvePosition.One),
                new ValvePositionOption(CommonValvePosition.Two),
                new ValvePositionOption(CommonValvePosition.Three),
                new ValvePositionOption(CommonValvePosition.Four),
                new ValvePositionOption(CommonValvePosition.Five),
                new ValvePositionOption(CommonValvePosition.Six),
                new ValvePositionOption(CommonValvePosition.Seven),
                new ValvePositionOption(CommonValvePosition.Eight),
                new ValvePositionOption(CommonValvePosition.Nine),
                new ValvePositionOption(CommonValvePosition.Ten),
                new ValvePositionOption(CommonValvePosition.Eleven),
                new ValvePositionOption(CommonValvePosition.Twelve),
                new ValvePositionOption(CommonValvePosition.Thirteen),
                new ValvePositionOption(CommonValvePosition.Fourteen),
                new ValvePositionOption(CommonValvePosition.Fifteen),
                new ValvePositionOption(CommonValvePosition.Sixteen)
            };
        }
        #endregion

        #region Property
        /// <summary>
        /// This is a collection of provided sixteen-port valve options.
        /// </summary>
        public static ObservableCollection<ValvePositionOption> SixteenPortValveOptions = GetSixteenPortValveOptions();
        #endregion
    }
}
