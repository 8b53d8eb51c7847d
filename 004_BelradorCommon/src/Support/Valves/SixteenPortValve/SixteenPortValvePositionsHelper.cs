/*
 * Derives each sixteen-port position's target voltage from its port number and turns a voltage
 * reading back into a position. Targets step down from 4.84 volts at inlet by 0.312 volts per
 * port, and a reading counts as a position only within 0.07 volts of its target. The ordered list
 * sets the ring order used for next, previous and adjacency, wrapping from toluene back to inlet.
 * Both tables are built once, when the class is first used.
 */
using Belrador.IMS.Enums;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System;
using System.Linq;

namespace Belrador.Common.Support.Valves.SixteenPortValve
{
  public static class SixteenPortValvePositionsHelper
  {
    #region Fields

    private const double FIRST_POSITION_VOLTAGE = 4.84;
    private const double POSITION_OFFSET = .312;
    private const double VOLTAGE_WINDOW = .07;

    private static IList<SixteenPortValvePositions> _OrderedPositions = GetOrderedPositions();
    private static ReadOnlyDictionary<SixteenPortValvePositions, double> _TargetVoltageByPosition = GetTargetVoltageByPosition();

    #endregion

    #region Methods

    /// <summary>
    /// Wraps at the ends, so inlet and toluene count as adjacent.
    /// </summary>
    public static bool GetArePositionsAdjacent(SixteenPortValvePositions position1, SixteenPortValvePositions position2)
    {
      return GetPreviousPosition(position1).Equals(position2) || GetNextPosition(position1).Equals(position2);
    }

    /// <summary>
    /// Windows are 0.14 volts wide and targets are 0.312 apart, so at most one can match. For
    /// example, 4.80 is 0.04 from inlet's 4.84 and returns inlet, while 4.70 is 0.14 from inlet and
    /// 0.172 from outlet's 4.528 and returns unknown.
    /// </summary>
    public static SixteenPortValvePositions GetCurrentPosition(double voltage)
    {
      if (_TargetVoltageByPosition.Any(x => Math.Abs(x.Value - voltage) < VOLTAGE_WINDOW))
        return _TargetVoltageByPosition.FirstOrDefault(x => Math.Abs(x.Value - voltage) < VOLTAGE_WINDOW).Key;

      return SixteenPortValvePositions.unknown;
    }

    public static SixteenPortValvePositions GetNextPosition(SixteenPortValvePositions currentPosition)
    {
      try
      {
        if (currentPosition.Equals(_OrderedPositions.Last())) return _OrderedPositions.First();

        int currentIndex = _OrderedPositions.IndexOf(currentPosition);
        return _OrderedPositions[currentIndex + 1];
      }
      catch (Exception ex)
      {
        System.Diagnostics.Debug.WriteLine(ex.Message);
        System.Diagnostics.Debug.WriteLine(ex.StackTrace);
        return SixteenPortValvePositions.unknown;
      }
    }

    /// <summary>
    /// A position missing from the list, such as normal or unknown, gives index -1. Reading index
    /// -2 throws, and the catch returns unknown.
    /// </summary>
    public static SixteenPortValvePositions GetPreviousPosition(SixteenPortValvePositions currentPosition)
    {
      try
      {
        if (currentPosition == _OrderedPositions.First()) return _OrderedPositions.Last();

        int currentIndex = _OrderedPositions.IndexOf(currentPosition);
        return _OrderedPositions[currentIndex - 1];
      }
      catch (Exception ex)
      {
        System.Diagnostics.Debug.WriteLine(ex.Message);
        System.Diagnostics.Debug.WriteLine(ex.StackTrace);
        return SixteenPortValvePositions.unknown;
      }
    }

    /// <summary>
    /// normal, unknown and any value without a table entry give 0.
    /// </summary>
    public static double GetTargetVoltage(SixteenPortValvePositions position)
    {
      double voltage;
      if (_TargetVoltageByPosition.TryGetValue(position, out voltage)) return voltage;

      return 0;
    }

    /// <summary>
    /// Port 1 gives 4.84, port 2 gives 4.528, and port 16 gives 4.84 - 0.312 * 15 = 0.16.
    /// </summary>
    private static double CalculateTargetVoltage(SixteenPortValvePositions position)
    {
      int positionNumber = SixteenPortValvePositionsConverter.ConvertToInt32(position);
      return FIRST_POSITION_VOLTAGE - (POSITION_OFFSET * (positionNumber - 1));
    }

    private static IList<SixteenPortValvePositions> GetOrderedPositions()
    {
      return new List<SixteenPortValvePositions>()
      {
        SixteenPortValvePositions.inlet,
        SixteenPortValvePositions.outlet,
        SixteenPortValvePositions.acetaldehyde,
        SixteenPortValvePositions.acetone,
        SixteenPortValvePositions.acrolein,
        SixteenPortValvePositions.benzene,
        SixteenPortValvePositions.butane,
        SixteenPortValvePositions.cis_2_pentene,
        SixteenPortValvePositions.dma,
        SixteenPortValvePositions.ether,
        SixteenPortValvePositions.formaldehyde,
        SixteenPortValvePositions.i_pentane,
        SixteenPortValvePositions.isoprene,
        SixteenPortValvePositions.n_pentane,
        SixteenPortValvePositions.trans_2_pentene,
        SixteenPortValvePositions.toluene
      }.AsReadOnly();
    }

    /// <summary>
    /// Adds every enum value except unknown and normal, so those two have no target voltage.
    /// </summary>
    private static ReadOnlyDictionary<SixteenPortValvePositions, double> GetTargetVoltageByPosition()
    {
      Dictionary<SixteenPortValvePositions, double> targetVoltages = new Dictionary<SixteenPortValvePositions, double>();
      foreach (SixteenPortValvePositions key in Enum.GetValues(typeof(SixteenPortValvePositions)))
      {
        if(key.Equals(SixteenPortValvePositions.unknown) || key.Equals(SixteenPortValvePositions.normal))
        {
          continue;
        }

        targetVoltages.Add(key, CalculateTargetVoltage(key));
      }

      return new ReadOnlyDictionary<SixteenPortValvePositions, double>(targetVoltages);
    }

    #endregion
  }
}
