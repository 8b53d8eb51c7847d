/*
 * Maps eight-port valve positions between the enum, integers and text. Whole positions use their
 * digits 0 to 8. Half positions use the lower digit followed by 5 as integers (15 for 1.5) and a
 * decimal point as text ("1.5"). GetPositionFromInt32 and GetPositionFromString undo
 * ConvertToInt32 and ConvertToString and turn anything they do not recognise into Unknown. For
 * example, ThreeHalf becomes 35 and "3.5", and both convert back to ThreeHalf. The valve
 * controller takes and reports positions as these integers.
 */
namespace Belrador.Common.Support.Valves.EightPortValve
{
    using System;

    using Belrador.IMS.Enums;

    /// <summary>
    /// Class for helping with Eight Port Valve stuff.
    /// </summary>
    public static class EightPortValvePositionsConverter
    {
        /// <summary>
        /// Converts the EightPortValvePositions to Int32 for backwards compatibility
        /// </summary>
        /// <param name="position">The EightPortValvePositions</param>
        /// <returns>Int32 for comparison in old method</returns>
        public static int ConvertToInt32(EightPortValvePositions position)
        {
            // Every enum value not listed, Unknown included, falls to the default and yields -1, a
            // number no listed position uses.
            switch (position)
            {
                case EightPortValvePositions.Off:
                    return 0;
                case EightPortValvePositions.One:
                    return 1;
                case EightPortValvePositions.Two:
                    return 2;
                case EightPortValvePositions.Three:
                    return 3;
                case EightPortValvePositions.Four:
                    return 4;
                case EightPortValvePositions.Five:
                    return 5;
                case EightPortValvePositions.Six:
                    return 6;
                case EightPortValvePositions.Seven:
                    return 7;
                case EightPortValvePositions.Eight:
                    return 8;
                // Half positions join the lower whole digit with 5, so OneHalf is 15 and SevenHalf
                // is 75; none of these can clash with 0 to 8.
                case EightPortValvePositions.OneHalf:
                    return 15;
                case EightPortValvePositions.TwoHalf:
                    return 25;
                case EightPortValvePositions.ThreeHalf:
                    return 35;
                case EightPortValvePositions.FourHalf:
                    return 45;
                case EightPortValvePositions.FiveHalf:
                    return 55;
                case EightPortValvePositions.SixHalf:
                    return 65;
                case EightPortValvePositions.SevenHalf:
                    return 75;
                // GetPositionFromInt32 turns -1 back into Unknown, so Unknown survives a round
                // trip through the integer form.
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Converts an EightPortValvePositions to a string for general output.
        /// </summary>
        /// <param name="position">The EightPortValvePositions</param>
        /// <returns>String of position.</returns>
        public static string ConvertToString(EightPortValvePositions position)
        {
            // The decimal point is fixed in the literals, so the output does not depend on the
            // current culture.
            switch (position)
            {
                case EightPortValvePositions.Off:
                    return "0";
                case EightPortValvePositions.One:
                    // Each whole position's text equals its ConvertToInt32 value written out, so
                    // "3" and 3 name the same port.
                    return "1";
                case EightPortValvePositions.Two:
                    return "2";
                case EightPortValvePositions.Three:
                    return "3";
                case EightPortValvePositions.Four:
                    return "4";
                case EightPortValvePositions.Five:
                    return "5";
                case EightPortValvePositions.Six:
                    return "6";
                case EightPortValvePositions.Seven:
                    return "7";
                case EightPortValvePositions.Eight:
                    return "8";
                case EightPortValvePositions.OneHalf:
                    return "1.5";
                case EightPortValvePositions.TwoHalf:
                    return "2.5";
                case EightPortValvePositions.ThreeHalf:
                    return "3.5";
                case EightPortValvePositions.FourHalf:
                    return "4.5";
                case EightPortValvePositions.FiveHalf:
                    return "5.5";
                case EightPortValvePositions.SixHalf:
                    return "6.5";
                case EightPortValvePositions.SevenHalf:
                    return "7.5";
                // Unknown is the only value given a word instead of a number.
                case EightPortValvePositions.Unknown:
                    return "Unknown";
                default:
                    // Enum values outside the listed ones throw here instead of returning a
                    // fallback as ConvertToInt32 does.
                    throw new ArgumentOutOfRangeException("GetPositionName: Invalid position");
            }
        }

        /// <summary>
        /// Gets a position from an integer value.
        /// </summary>
        /// <param name="value">The integer position.</param>
        /// <returns>EightPortValvePositions</returns>
        public static EightPortValvePositions GetPositionFromInt32(int value)
        {
            // Cases are listed in valve order, each whole digit followed by its half; the order
            // has no effect on the result.
            switch (value)
            {
                case 0:
                    return EightPortValvePositions.Off;
                case 1:
                    return EightPortValvePositions.One;
                // The two-digit code 15 stands for the half step between One and Two.
                case 15:
                    return EightPortValvePositions.OneHalf;
                case 2:
                    return EightPortValvePositions.Two;
                case 25:
                    return EightPortValvePositions.TwoHalf;
                case 3:
                    return EightPortValvePositions.Three;
                case 35:
                    return EightPortValvePositions.ThreeHalf;
                case 4:
                    return EightPortValvePositions.Four;
                case 45:
                    return EightPortValvePositions.FourHalf;
                case 5:
                    return EightPortValvePositions.Five;
                case 55:
                    return EightPortValvePositions.FiveHalf;
                case 6:
                    return EightPortValvePositions.Six;
                case 65:
                    return EightPortValvePositions.SixHalf;
                case 7:
                    return EightPortValvePositions.Seven;
                case 75:
                    return EightPortValvePositions.SevenHalf;
                case 8:
                    return EightPortValvePositions.Eight;
                // Any other integer, such as -1, 9 or 10, becomes Unknown without an exception.
                default:
                    return EightPortValvePositions.Unknown;
            }
        }

        /// <summary>
        /// Gets a position from an string value.
        /// </summary>
        /// <param name="value">The string value of the position.</param>
        /// <returns>EightPortValvePositions</returns>
        public static EightPortValvePositions GetPositionFromString(string value)
        {
            // Null or empty input gives Unknown without reaching the switch.
            if (string.IsNullOrEmpty(value))
            {
                return EightPortValvePositions.Unknown;
            }

            // Matching is exact and case-sensitive: "1.5" matches, while "1.50", " 1.5" or "1,5"
            // give Unknown.
            switch (value)
            {
                case "0":
                    return EightPortValvePositions.Off;
                case "1":
                    return EightPortValvePositions.One;
                case "1.5":
                    return EightPortValvePositions.OneHalf;
                case "2":
                    return EightPortValvePositions.Two;
                case "2.5":
                    return EightPortValvePositions.TwoHalf;
                case "3":
                    return EightPortValvePositions.Three;
                case "3.5":
                    return EightPortValvePositions.ThreeHalf;
                case "4":
                    return EightPortValvePositions.Four;
                case "4.5":
                    return EightPortValvePositions.FourHalf;
                case "5":
                    return EightPortValvePositions.Five;
                case "5.5":
                    return EightPortValvePositions.FiveHalf;
                case "6":
                    return EightPortValvePositions.Six;
                case "6.5":
                    return EightPortValvePositions.SixHalf;
                case "7":
                    return EightPortValvePositions.Seven;
                case "7.5":
                    return EightPortValvePositions.SevenHalf;
                case "8":
                    return EightPortValvePositions.Eight;
                // The text "Unknown" from ConvertToString lands here and maps back to Unknown.
                default:
                    return EightPortValvePositions.Unknown;
            }
        }
    }
}
