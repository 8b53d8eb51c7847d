using System;

namespace Belrador.IMS.Enums
{
    /// <summary>
    /// This class provides extension methods for the CommonValvePosition enumeration.
    /// </summary>
    public static class CommonValvePositionExtensions
    {
        #region ValvePositionConversion
        /// <summary>
        /// This extension method converts the eight-port valve position into a common valve position.
        /// </summary>
        /// <param name="">position</param>
        /// <returns></returns>
        public static CommonValvePosition ConvertToCommonValvePosition(this EightPortValvePositions position)
        {
            // Matches by enum member name, so an EightPortValvePositions member converts only when
            // CommonValvePosition has a member spelled the same way. Any other member gives
            // Unknown.
            return MatchValvePositionName(position.ToString());
        }

        /// <summary>
        /// This extension method converts the sixteen-port valve position into a common valve position.
        /// </summary>
        /// <param name="">position</param>
        /// <returns></returns>
        public static CommonValvePosition ConvertToCommonValvePosition(this SixteenPortValvePositions position)
        {
            // Same name-based match as the eight-port overload. Renaming a member in either enum
            // silently maps it to Unknown.
            return MatchValvePositionName(position.ToString());
        }

        /// <summary>
        /// This extension method checks if the common valve position is the off position or not.
        /// </summary>
        /// <param name="position">The position to be checked.</param>
        /// <returns>It returns true if the position is an off position, otherwise, it returns false.</returns>
        public static bool IsOffPosition(this CommonValvePosition position)
        {
            // Unknown, Zero and every half position count as off. Whole ports 1 to 16 count as on.
            switch (position)
            {
                case CommonValvePosition.Unknown:
                case CommonValvePosition.Zero:
                case CommonValvePosition.OneDotFive:
                case CommonValvePosition.TwoDotFive:
                case CommonValvePosition.ThreeDotFive:
                case CommonValvePosition.FourDotFive:
                case CommonValvePosition.FiveDotFive:
                case CommonValvePosition.SixDotFive:
                case CommonValvePosition.SevenDotFive:
                    return true;
                default:
                    return false;
            }
        }
        /// <summary>
        /// This extension method converts the position name into a common valve position if it has been recognized.
        /// </summary>
        /// <param name="">position name</param>
        /// <returns>If the name matches with one of the common valve position, returns the respective position, otherwise, it returns unknown.</returns>
        public static CommonValvePosition ConvertToCommonValvePosition(this string positionName)
        {
            // A null argument throws at Trim. Any text that is not listed returns Unknown rather
            // than throwing.
            switch (positionName.Trim())
            {
                case "0":
                case "00":
                    return CommonValvePosition.Zero;
                case "1":
                case "01":
                    return CommonValvePosition.One;
                case "1.5":
                    return CommonValvePosition.OneDotFive;
                case "2":
                case "02":
                    return CommonValvePosition.Two;
                case "2.5":
                // Two-digit forms such as "25" are read as half positions (25 → 2.5), not as port
                // 25. That is why this method never returns 25 or more.
                case "25":
                    return CommonValvePosition.TwoDotFive;
                case "3":
                case "03":
                    return CommonValvePosition.Three;
                case "3.5":
                case "35":
                    return CommonValvePosition.ThreeDotFive;
                case "4":
                case "04":
                    return CommonValvePosition.Four;
                case "4.5":
                case "45":
                    return CommonValvePosition.FourDotFive;
                case "5":
                case "05":
                    return CommonValvePosition.Five;
                case "5.5":
                case "55":
                    return CommonValvePosition.FiveDotFive;
                case "6":
                case "06":
                    return CommonValvePosition.Six;
                case "6.5":
                case "65":
                    return CommonValvePosition.SixDotFive;
                case "7":
                case "07":
                    return CommonValvePosition.Seven;
                case "7.5":
                case "75":
                    return CommonValvePosition.SevenDotFive;
                case "8":
                case "08":
                    return CommonValvePosition.Eight;
                case "9":
                case "09":
                    return CommonValvePosition.Nine;
                case "10":
                    return CommonValvePosition.Ten;
                case "11":
                    return CommonValvePosition.Eleven;
                case "12":
                    return CommonValvePosition.Twelve;
                case "13":
                    return CommonValvePosition.Thirteen;
                case "14":
                    return CommonValvePosition.Fourteen;
                case "15":
                    return CommonValvePosition.Fifteen;
                case "16":
                    return CommonValvePosition.Sixteen;
                default:
                    return CommonValvePosition.Unknown;
            }
        }

        /// <summary>
        /// This extension method converts the common valve position into an eight-port valve position.
        /// </summary>
        /// <param name="position">Common valve position to be matched with the eight-port valves.</param>
        /// <returns></returns>
        public static EightPortValvePositions ConvertToEightPortPosition(this CommonValvePosition position)
        {
            // Positions above eight, and Unknown, become EightPortValvePositions.Unknown.
            switch (position)
            {
                case CommonValvePosition.Zero:
                    return EightPortValvePositions.Zero;
                case CommonValvePosition.One:
                    return EightPortValvePositions.One;
                case CommonValvePosition.OneDotFive:
                    return EightPortValvePositions.OneDotFive;
                case CommonValvePosition.Two:
                    return EightPortValvePositions.Two;
                case CommonValvePosition.TwoDotFive:
                    return EightPortValvePositions.TwoDotFive;
                case CommonValvePosition.Three:
                    return EightPortValvePositions.Three;
                case CommonValvePosition.ThreeDotFive:
                    return EightPortValvePositions.ThreeDotFive;
                case CommonValvePosition.Four:
                    return EightPortValvePositions.Four;
                case CommonValvePosition.FourDotFive:
                    return EightPortValvePositions.FourDotFive;
                case CommonValvePosition.Five:
                    return EightPortValvePositions.Five;
                case CommonValvePosition.FiveDotFive:
                    return EightPortValvePositions.FiveDotFive;
                case CommonValvePosition.Six:
                    return EightPortValvePositions.Six;
                case CommonValvePosition.SixDotFive:
                    return EightPortValvePositions.SixDotFive;
                case CommonValvePosition.Seven:
                    return EightPortValvePositions.Seven;
                case CommonValvePosition.SevenDotFive:
                    return EightPortValvePositions.SevenDotFive;
                case CommonValvePosition.Eight:
                    return EightPortValvePositions.Eight;
                default:
                    return EightPortValvePositions.Unknown;
            }
        }

        /// <summary>
        /// This extension method converts the common valve position into a sixteen-port valve position.
        /// </summary>
        /// <param name="position">Common valve position to be matched with the sixteen-port valves.</param>
        /// <returns></returns>
        public static SixteenPortValvePositions ConvertToSixteenPortPosition(this CommonValvePosition position)
        {
            // Zero, every half position and Unknown have no sixteen-port equivalent and become
            // Unknown.
            switch (position)
            {
                case CommonValvePosition.One:
                    return SixteenPortValvePositions.One;
                case CommonValvePosition.Two:
                    return SixteenPortValvePositions.Two;
                case CommonValvePosition.Three:
                    return SixteenPortValvePositions.Three;
                case CommonValvePosition.Four:
                    return SixteenPortValvePositions.Four;
                case CommonValvePosition.Five:
                    return SixteenPortValvePositions.Five;
                case CommonValvePosition.Six:
                    return SixteenPortValvePositions.Six;
                case CommonValvePosition.Seven:
                    return SixteenPortValvePositions.Seven;
                case CommonValvePosition.Eight:
                    return SixteenPortValvePositions.Eight;
                case CommonValvePosition.Nine:
                    return SixteenPortValvePositions.Nine;
                case CommonValvePosition.Ten:
                    return SixteenPortValvePositions.Ten;
                case CommonValvePosition.Eleven:
                    return SixteenPortValvePositions.Eleven;
                case CommonValvePosition.Twelve:
                    return SixteenPortValvePositions.Twelve;
                case CommonValvePosition.Thirteen:
                    return SixteenPortValvePositions.Thirteen;
                case CommonValvePosition.Fourteen:
                    return SixteenPortValvePositions.Fourteen;
                case CommonValvePosition.Fifteen:
                    return SixteenPortValvePositions.Fifteen;
                case CommonValvePosition.Sixteen:
                    return SixteenPortValvePositions.Sixteen;
                default:
                    return SixteenPortValvePositions.Unknown;
            }
        }

        /// <summary>
        /// This extension method retrieves the display name of a common valve position according to Chemical Engineering standards.
        /// </summary>
        /// <param name="position">The common valve position that represents zero to sixteen.</param>
        /// <returns>The displayed name of the common valve position as a string.</returns>
        public static string GetDisplayName(this CommonValvePosition position)
        {
            // These strings are the option labels and match the single-digit and dotted inputs
            // that ConvertToCommonValvePosition(string) accepts, so a label converts back to the
            // same position.
            switch (position)
            {
                case CommonValvePosition.Zero:
                    return "0";
                case CommonValvePosition.One:
                    return "1";
                case CommonValvePosition.OneDotFive:
                    return "1.5";
                case CommonValvePosition.Two:
                    return "2";
                case CommonValvePosition.TwoDotFive:
                    return "2.5";
                case CommonValvePosition.Three:
                    return "3";
                case CommonValvePosition.ThreeDotFive:
                    return "3.5";
                case CommonValvePosition.Four:
                    return "4";
                case CommonValvePosition.FourDotFive:
                    return "4.5";
                case CommonValvePosition.Five:
                    return "5";
                case CommonValvePosition.FiveDotFive:
                    return "5.5";
                case CommonValvePosition.Six:
                    return "6";
                case CommonValvePosition.SixDotFive:
                    return "6.5";
                case CommonValvePosition.Seven:
                    return "7";
                case CommonValvePosition.SevenDotFive:
                    return "7.5";
                case CommonValvePosition.Eight:
                    return "8";
                case CommonValvePosition.Nine:
                    return "9";
                case CommonValvePosition.Ten:
                    return "10";
                case CommonValvePosition.Eleven:
                    return "11";
                case CommonValvePosition.Twelve:
                    return "12";
                case CommonValvePosition.Thirteen:
                    return "13";
                case CommonValvePosition.Fourteen:
                    return "14";
                case CommonValvePosition.Fifteen:
                    return "15";
                case CommonValvePosition.Sixteen:
                    return "16";
                default:
                    return "Unknown";
            }
        }
        #endregion

        #region Helpers
        /// <summary>
        /// This method is used to match the position name with a common valve position, and return
        /// the matched common valve position.
        /// </summary>
        /// <param name="positionName">The position name to be matched.</param>
        /// <returns></returns>
        private static CommonValvePosition MatchValvePositionName (this string positionName)
        {
            // Linear scan by exact, case-sensitive name. The first match in enum value order wins.
            foreach(CommonValvePosition pos in Enum.GetValues(typeof(CommonValvePosition)))
            {
                if (positionName == pos.ToString())
                    return pos;
            }
            return CommonValvePosition.Unknown;
        }
        #endregion
    }
}
