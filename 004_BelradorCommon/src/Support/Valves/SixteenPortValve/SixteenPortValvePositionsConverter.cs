/*
 * Translates between SixteenPortValvePositions values and their port numbers, as int or as string.
 * normal is 0, the ports run from inlet at 1 to toluene at 16, and unknown covers anything else.
 * ConvertToInt32 is derived from ConvertToString, while GetPositionFromInt32 and
 * GetPositionFromString keep their own tables, so a new position has to be added to all three
 * switches.
 */
using Belrador.IMS.Enums;

namespace Belrador.Common.Support.Valves.SixteenPortValve
{
  public static class SixteenPortValvePositionsConverter
  {
    /// <summary>
    /// Parses the string form. unknown gives "Unknown", which does not parse, so it comes back as
    /// 0, the same number as normal.
    /// </summary>
    public static int ConvertToInt32(SixteenPortValvePositions position)
    {
      int result;
      if (int.TryParse(ConvertToString(position), out result))
      {
        return result;
      }

      return 0;
    }

    /// <summary>
    /// Returns the port number as text, in the numbering that GetPositionFromString accepts.
    /// </summary>
    public static string ConvertToString(SixteenPortValvePositions position)
    {
      switch (position)
      {
        case SixteenPortValvePositions.normal:
          return "0";
        case SixteenPortValvePositions.inlet:
          return "1";
        case SixteenPortValvePositions.outlet:
          return "2";
        case SixteenPortValvePositions.acetaldehyde:
          return "3";
        case SixteenPortValvePositions.acetone:
          return "4";
        case SixteenPortValvePositions.acrolein:
          return "5";
        case SixteenPortValvePositions.benzene:
          return "6";
        case SixteenPortValvePositions.butane:
          return "7";
        case SixteenPortValvePositions.cis_2_pentene:
          return "8";
        case SixteenPortValvePositions.dma:
          return "9";
        case SixteenPortValvePositions.ether:
          return "10";
        case SixteenPortValvePositions.formaldehyde:
          return "11";
        case SixteenPortValvePositions.i_pentane:
          return "12";
        case SixteenPortValvePositions.isoprene:
          return "13";
        case SixteenPortValvePositions.n_pentane:
          return "14";
        case SixteenPortValvePositions.trans_2_pentene:
          return "15";
        case SixteenPortValvePositions.toluene:
          return "16";
        // Reached by unknown and by any value not listed above.
        default:
          return "Unknown";
      }
    }

    /// <summary>
    /// Inverse of ConvertToInt32: GetPositionFromInt32(ConvertToInt32(p)) returns p for each of the
    /// seventeen listed positions, while unknown comes back as normal.
    /// </summary>
    public static SixteenPortValvePositions GetPositionFromInt32(int value)
    {
      switch (value)
      {
        case 0:
          return SixteenPortValvePositions.normal;
        case 1:
          return SixteenPortValvePositions.inlet;
        case 2:
          return SixteenPortValvePositions.outlet;
        case 3:
          return SixteenPortValvePositions.acetaldehyde;
        case 4:
          return SixteenPortValvePositions.acetone;
        case 5:
          return SixteenPortValvePositions.acrolein;
        case 6:
          return SixteenPortValvePositions.benzene;
        case 7:
          return SixteenPortValvePositions.butane;
        case 8:
          return SixteenPortValvePositions.cis_2_pentene;
        case 9:
          return SixteenPortValvePositions.dma;
        case 10:
          return SixteenPortValvePositions.ether;
        case 11:
          return SixteenPortValvePositions.formaldehyde;
        case 12:
          return SixteenPortValvePositions.i_pentane;
        case 13:
          return SixteenPortValvePositions.isoprene;
        case 14:
          return SixteenPortValvePositions.n_pentane;
        case 15:
          return SixteenPortValvePositions.trans_2_pentene;
        case 16:
          return SixteenPortValvePositions.toluene;
        // Negative numbers and anything above 16 land here.
        default:
          return SixteenPortValvePositions.unknown;
      }
    }

    /// <summary>
    /// Matches the exact text only: "01", " 1" or "+1" fall to unknown even though they parse as 1.
    /// </summary>
    public static SixteenPortValvePositions GetPositionFromString(string value)
    {
      // Empty text is handled before the switch; a null string would also reach default there.
      if (string.IsNullOrEmpty(value))
      {
        return SixteenPortValvePositions.unknown;
      }

      switch (value)
      {
        case "0":
          return SixteenPortValvePositions.normal;
        case "1":
          return SixteenPortValvePositions.inlet;
        case "2":
          return SixteenPortValvePositions.outlet;
        case "3":
          return SixteenPortValvePositions.acetaldehyde;
        case "4":
          return SixteenPortValvePositions.acetone;
        case "5":
          return SixteenPortValvePositions.acrolein;
        case "6":
          return SixteenPortValvePositions.benzene;
        case "7":
          return SixteenPortValvePositions.butane;
        case "8":
          return SixteenPortValvePositions.cis_2_pentene;
        case "9":
          return SixteenPortValvePositions.dma;
        case "10":
          return SixteenPortValvePositions.ether;
        case "11":
          return SixteenPortValvePositions.formaldehyde;
        case "12":
          return SixteenPortValvePositions.i_pentane;
        case "13":
          return SixteenPortValvePositions.isoprene;
        case "14":
          return SixteenPortValvePositions.n_pentane;
        case "15":
          return SixteenPortValvePositions.trans_2_pentene;
        case "16":
          return SixteenPortValvePositions.toluene;
        default:
          return SixteenPortValvePositions.unknown;
      }
    }
  }
}
