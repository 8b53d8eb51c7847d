/*
 * Drives a two-way valve by sorting a voltage reading into upper, off or lower bands built from
 * the inherited thresholds, then moving toward the matching target voltage. Its own SetPosition
 * overload keeps the base retry loop but calls a private SetValvePosition. That method adds extra
 * steps when the move direction reverses and fine-tunes within a band. The base SetPosition(int,
 * double) path instead goes through the overrides at the end, which use the same bands and 145000
 * steps per volt without those extras.
 */
using Belrador.Common.Support.Valves.Base;
using Belrador.IMS.Enums;
using System;
namespace Belrador.Common.Support.Valves.TwoWayValves
{
  public class TwoWayValveController : TwoWayValveControllerBase, IValveControllerBase
  {
    #region Constructors

    public TwoWayValveController(TwoWayValveParametersModel valveParametersModel)
      : base(valveParametersModel)
    {
      // Kept with its own type so the band names can be read without a cast.
      _TwoWayValveParametersModel = valveParametersModel;
    }

    #endregion

    #region Fields

    private TwoWayValveParametersModel _TwoWayValveParametersModel;
    #endregion

    #region Properties

    private TwoWayValveParametersModel TwoWayValveParametersModel
    {
      get { return _TwoWayValveParametersModel; }
    }
    #endregion

    #region Methods

    /// <summary>
    /// Bands are tested in order and the first match wins: upper band, off band, lower band, then
    /// anything at or below LowerStallVoltage as lower and at or above UpperStallVoltage as upper.
    /// A reading in a gap between bands gives "Unknown". For example, with UpperFlowVoltage 4 and
    /// UpperStallVoltage 4.5, a reading of 4.2 returns the upper name.
    /// </summary>
    public string Position(double voltage)
    {
      if (voltage <= UpperStallVoltage & voltage >= UpperFlowVoltage)
      {
        return this.TwoWayValveParametersModel.UpperVoltageName;
      }
      else if (voltage <= UpperOffVoltage & voltage >= LowerOffVoltage)
      {
        return "Off";
      }
      else if (voltage <= LowerFlowVoltage & voltage >= LowerStallVoltage)
      {
        return this.TwoWayValveParametersModel.LowerVoltageName;
      }
      else if (voltage <= LowerStallVoltage)
      {
        return this.TwoWayValveParametersModel.LowerVoltageName;
      }
      else if (voltage >= UpperStallVoltage)
      {
        return this.TwoWayValveParametersModel.UpperVoltageName;
      }
      else
      {
        return "Unknown";
      }
    }

    /// <summary>
    /// Follows the same poll-and-wait sequence as the base SetPosition, but a poll waits only while
    /// Cycles is below MaxCyclesCount, so a limit of 10 gives nine waiting polls between moves.
    /// </summary>
    public bool SetPosition(TwoWayValvePositions position, double voltage)
    {
      if (AttemptCount > MaxAttemptsCount)
      {
        ValveStatusMessage = string.Format("Error On Trap Valve. TV:{0}", voltage);
        IsValveErrored = true;
        ResetValveCounters();
        return false;
      }
      else
      {
        IsValveErrored = false;
        if (Cycles > 0 && Cycles < this.TwoWayValveParametersModel.MaxCyclesCount)
        {
          ValveStatusMessage = string.Format("Waiting on Cycle: {0} Attempt: {1}", Cycles, AttemptCount);
          Cycles += 1;
          return false;
        }
        else
        {
          if (SetValvePosition(position, voltage))
          {
            ResetValveCounters();
            IsValveMoveFinished = true;
            return true;
          }
          else
          {
            AttemptCount += 1;
            Cycles = 1;
            return false;
          }
        }
      }
    }

    private bool SetValvePosition(TwoWayValvePositions position, double voltage)
    {
      double targetVoltage = 0;
      double stepsToMove = 0;

      TwoWayValvePositions currentPosition = TwoWayValvePositions.unknown;

      if (voltage <= UpperStallVoltage & voltage >= UpperFlowVoltage)
      {
        currentPosition = TwoWayValvePositions.upper;
      }
      else if (voltage <= UpperOffVoltage & voltage >= LowerOffVoltage)
      {
        currentPosition = TwoWayValvePositions.none;
      }
      else if (voltage <= LowerFlowVoltage & voltage >= LowerStallVoltage)
      {
        currentPosition = TwoWayValvePositions.lower;
      }
      else if (voltage <= LowerStallVoltage)
      {
        currentPosition = TwoWayValvePositions.lower;
      }
      else if (voltage >= UpperStallVoltage)
      {
        currentPosition = TwoWayValvePositions.upper;
      }
      else
      {
        currentPosition = TwoWayValvePositions.unknown;
      }

      // A position other than upper, lower or none leaves the target at 0.
      switch (position)
      {
        case TwoWayValvePositions.upper:
          targetVoltage = TargetUpper;
          break;
        case TwoWayValvePositions.lower:
          targetVoltage = TargetLower;
          break;
        case TwoWayValvePositions.none:
          targetVoltage = TargetOff;
          break;
      }

      if (!(currentPosition == position))
      {
        // A reading within 0.07 volts of the target counts as arrived even when its band differs.
        if (Math.Abs(targetVoltage - voltage) <= 0.07) return true;

        // 145000 steps per volt, with the result rounded to whole steps. A negative step
        // count means the target is above the reading.
        stepsToMove = Convert.ToInt64(145000 * (voltage - targetVoltage));
        // Reversing direction adds 18000 extra steps in the new direction. For example, reading
        // 1.0 and target 4.0 give 145000 * -3 = -435000; if the last move was positive this
        // becomes -453000, and MoveDirection becomes -1.
        if (stepsToMove < 0 & MoveDirection == 1) stepsToMove = stepsToMove - 18000;
        if (stepsToMove > 0 & MoveDirection == -1) stepsToMove = stepsToMove + 18000;
        // Remembers the direction for the next reversal. A step count of zero leaves it unchanged.
        if (stepsToMove < 0) MoveDirection = -1;
        if (stepsToMove > 0) MoveDirection = 1;

        WriteCommand(IMSCommands.ExecuteStepsGoto, Convert.ToString(stepsToMove));
        return false;
      }
      // Already in the target band: the checks below nudge the valve only when the offset is large
      // enough, with no reversal steps and no change to MoveDirection. For lower, a reading 0.06
      // above a 0.5 target sends 145000 * 0.06 = 8700 steps, while an offset under 0.04 returns
      // true.
      if (position == TwoWayValvePositions.lower & targetVoltage < voltage & Math.Abs(targetVoltage - voltage) >= 0.04)
      {
        stepsToMove = Convert.ToInt64(145000 * (voltage - targetVoltage));
        WriteCommand(IMSCommands.ExecuteStepsGoto, Convert.ToString(stepsToMove));
        return false;
      }

      if (position == TwoWayValvePositions.upper & targetVoltage > voltage & Math.Abs(targetVoltage - voltage) >= .04)
      {
        stepsToMove = Convert.ToInt64(145000 * (voltage - targetVoltage));
        WriteCommand(IMSCommands.ExecuteStepsGoto, Convert.ToString(stepsToMove));
        return false;
      }

      // Off uses a wider 0.08 tolerance and corrects in both directions.
      if (position == TwoWayValvePositions.none & targetVoltage > voltage & Math.Abs(targetVoltage - voltage) >= .08)
      {
        stepsToMove = Convert.ToInt64(145000 * (voltage - targetVoltage));
        WriteCommand(IMSCommands.ExecuteStepsGoto, Convert.ToString(stepsToMove));
        return false;
      }

      if (position == TwoWayValvePositions.none & targetVoltage < voltage & Math.Abs(targetVoltage - voltage) >= .08)
      {
        stepsToMove = Convert.ToInt64(145000 * (voltage - targetVoltage));
        WriteCommand(IMSCommands.ExecuteStepsGoto, Convert.ToString(stepsToMove));
        return false;
      }

      return true;
    }

    public override string GetCurrentPosition(double currentVoltage)
    {
      return Position(currentVoltage);
    }

    /// <summary>
    /// Casts the number straight to the enum, so any number that is not upper, lower or none gives
    /// 0.
    /// </summary>
    public override double GetTargetVoltage(int position)
    {
      switch ((TwoWayValvePositions)position)
      {
        case TwoWayValvePositions.upper:
          return TargetUpper;
        case TwoWayValvePositions.lower:
          return TargetLower;
        case TwoWayValvePositions.none:
          return TargetOff;
        default:
          return 0;
      }
    }

    /// <summary>
    /// Uses the same band order as Position; a reading in a gap stays unknown.
    /// </summary>
    protected override int GetCurrentPositionAsInt(double currentVoltage)
    {
      double value = currentVoltage;
      TwoWayValvePositions currentPosition = TwoWayValvePositions.unknown;

      if (value <= UpperStallVoltage & value >= UpperFlowVoltage)
      {
        currentPosition = TwoWayValvePositions.upper;
      }
      else if (value <= UpperOffVoltage & value >= LowerOffVoltage)
      {
        currentPosition = TwoWayValvePositions.none;
      }
      else if (value <= LowerFlowVoltage & value >= LowerStallVoltage)
      {
        currentPosition = TwoWayValvePositions.lower;
      }
      else if (value <= LowerStallVoltage)
      {
        currentPosition = TwoWayValvePositions.lower;
      }
      else if (value >= UpperStallVoltage)
      {
        currentPosition = TwoWayValvePositions.upper;
      }

      return (int)currentPosition;
    }

    /// <summary>
    /// Uses plain steps per volt, with no wrap, reversal steps or tolerance.
    /// </summary>
    protected override long GetStepsToMove(double targetVoltage, double currentVoltage)
    {
      return Convert.ToInt64(145000 * (currentVoltage - targetVoltage));
    }
    #endregion
  }
}
