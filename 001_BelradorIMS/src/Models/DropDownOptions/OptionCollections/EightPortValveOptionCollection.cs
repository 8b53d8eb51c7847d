/*
 * Builds, once, the fixed list of valve positions offered for an eight-port valve in a drop-down.
 * The list starts with a placeholder and then runs from 0 to 8, with a half step between each pair
 * of whole positions, for 17 entries in all. Each entry wraps a common valve position.
 */
using System.Collections.ObjectModel;
using Belrador.IMS.Enums;
using Belrador.IMS.Models.DropDownOptions.OptionModels;

namespace Belrador.IMS.Models.DropDownOptions.OptionCollections
{
    /// <summary>
    /// The public field below is built when the class is first initialized, and every user shares
    /// that one instance.
    /// </summary>
    public static class EightPortValveOptionCollection
    {
        private const string POSITION_PREFIX = "Position ";

        #region Provider
        /// <summary>
        /// This method provides all the eight-port valve options for user to select.
        /// </summary>
        /// <returns>It will return an option collection of the EightPortValvePositions</returns>
        private static ObservableCollection<ValvePositionOption> GetEightPortValveOptions()
        {
            // The order here is the display order. The first entry keeps Unknown as its value but
            // shows "--Select--". The others take their text from GetDisplayName, so OneDotFive
            // shows "1.5". Every value except Unknown maps back to a matching position through
            // ConvertToEightPortPosition.
            return new ObservableCollection<ValvePositionOption>
            {
                new ValvePositionOption(CommonValvePosition.Unknown, "--Select--"),
                new ValvePositionOption(CommonValvePosition.Zero),
                new ValvePositionOption(CommonValvePosition.One),
                new ValvePositionOption(CommonValvePosition.OneDotFive),
                new ValvePositionOption(CommonValvePosition.Two),
                new ValvePositionOption(CommonValvePosition.TwoDotFive),
                new ValvePositionOption(CommonValvePosition.Three),
                new ValvePositionOption(CommonValvePosition.ThreeDotFive),
                new ValvePositionOption(CommonValvePosition.Four),
                new ValvePositionOption(CommonValvePosition.FourDotFive),
                new ValvePositionOption(CommonValvePosition.Five),
                new ValvePositionOption(CommonValvePosition.FiveDotFive),
                new ValvePositionOption(CommonValvePosition.Six),
                new ValvePositionOption(CommonValvePosition.SixDotFive),
                new ValvePositionOption(CommonValvePosition.Seven),
                new ValvePositionOption(CommonValvePosition.SevenDotFive),
                new ValvePositionOption(CommonValvePosition.Eight)
            };
        }
        #endregion

        #region Property
        /// <summary>
        /// This is a collection of provided eight-port valve options.
        /// </summary>
        public static ObservableCollection<ValvePositionOption> EightPortValveOptions = GetEightPortValveOptions();
        #endregion
    }
}
