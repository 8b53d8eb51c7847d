/*
 * Shared retry loop for valves whose position is read back as a voltage and moved by sending step
 * counts to a motor controller. A caller polls SetPosition with a target position and the latest
 * reading. Each poll either waits, gives up, or calls SetValvePosition, which uses the subclass's
 * four abstract mappings to compare positions and, if they differ, sends one ExecuteStepsGoto move
 * through WriteCommand. AttemptCount, Cycles and the finished and errored flags are kept on the
 * instance between polls and are not tied to any one target.
 */
using Prism.Mvvm;
using Belrador.Common.Instruments;
using Belrador.IMS.Enums;
using Belrador.IMS.Models;
using Belrador.Common.Support.Valves.ValveParametersBase;
using System;
using System.Threading;
using Belrador.Common.Extensions;

namespace Belrador.Common.Support.Valves.Base
{
  public abstract class ValveControllerBase : BindableBase, IValveController
  {
    #region Constructors

    /// <summary>
    /// Stores no parameters model, so ValveParameters stays null when this constructor is used.
    /// </summary>
    public ValveControllerBase(MForceModel mForceModel, IMSModel iMSModel, byte maxAttemptsCount)
    {
      Initialize(mForceModel, iMSModel, maxAttemptsCount);
    }

    /// <summary>
    /// Dereferences valveParameters for the motor link, protocol model and attempt limit, so a null
    /// argument throws here.
    /// </summary>
    public ValveControllerBase(ValveParametersModelBase valveParameters)
    {
      _ValveParameters = valveParameters;
      Initialize(valveParameters.MForceModel, valveParameters.IMSModel, valveParameters.MaxAttemptsCount);
    }

    #endregion

    #region Fields

    protected const string NOT_COMMUNICATING_ERROR_MESSAGE = "Error - Not Communicating";
    /// <summary>
    /// Top of the voltage range; GetVoltageDifference wraps a move past this value.
    /// </summary>
    protected const double VOLTAGE_CAP = 5;

    private readonly ValveParametersModelBase _ValveParameters;

    private byte _AttemptCount;
    private byte _Cycles;
    private IMSModel _IMSModel;
    private bool _IsErrored;
    private byte _MaxAttemptsCount;
    private MForceModel _MForceModel;
    private int _MoveDirection;
    private bool _MoveValveFinished;
    private string _StatusMessage;

    #endregion

    #region Properties

    public byte Comport
    {
      get { return _MForceModel.Comport; }
    }

    public virtual bool IsCommunicating
    {
      get { return _MForceModel.IsCommunicating; }
    }

    public bool IsValveErrored
    {
      get { return _IsErrored; }
      protected set
      {
        SetProperty(ref _IsErrored, value);
      }
    }

    public bool IsValveMoveFinished
    {
      get { return _MoveValveFinished; }
      protected set
      {
        SetProperty(ref _MoveValveFinished, value);
      }
    }

    public byte MaxAttemptsCount
    {
      get { return _MaxAttemptsCount; }
      private set
      {
        SetProperty(ref _MaxAttemptsCount, value);
      }
    }

    public string ValveStatusMessage
    {
      get { return _StatusMessage; }
      protected set
      {
        SetProperty(ref _StatusMessage, value);
      }
    }

    protected byte AttemptCount
    {
      get { return _AttemptCount; }
      set
      {
        _AttemptCount = value;
      }
    }

    protected byte Cycles
    {
      get { return _Cycles; }
      set
      {
        _Cycles = value;
      }
    }

    protected int MoveDirection
    {
      get { return _MoveDirection; }
      set
      {
        _MoveDirection = value;
      }
    }

    protected virtual ValveParametersModelBase ValveParameters
    {
      get { return _ValveParameters; }
    }

    #endregion

    #region Methods

    #region IValveControllerBase Members

    public void MoveValveXSteps(int steps)
    {
      WriteCommand(IMSCommands.ExecuteStepsGoto, Convert.ToString(steps));
    }

    /// <summary>
    /// Writes the backing fields directly, so no PropertyChanged is raised, and leaves
    /// IsValveErrored and the status message as they are.
    /// </summary>
    public void ResetValveCounters()
    {
      _MoveValveFinished = false;
      _AttemptCount = 0;
      _Cycles = 0;
    }

    /// <summary>
    /// Each call is one poll. After a failed move, AttemptCount goes up and Cycles becomes 1. Later
    /// polls only count Cycles up while it is at most MaxCyclesCount, and then the next poll tries
    /// again, so a limit of 10 gives ten waiting polls between moves. With MaxAttemptsCount 3, the
    /// fourth failed move raises AttemptCount to 4, and the next poll reports the error and clears
    /// the counters.
    /// </summary>
    public virtual bool SetPosition(int targetPosition, double currentVoltage)
    {
      if (AttemptCount > MaxAttemptsCount)
      {
        ValveStatusMessage = string.Format("Max Attempts Exceeded. LV:{0}", currentVoltage);
        IsValveErrored = true;
        ResetValveCounters();
        return false;
      }

      IsValveErrored = false;
      // Cycles is 0 after a reset, so the first poll goes straight to a move attempt.
      if (Cycles > 0 && Cycles <= ValveParameters.MaxCyclesCount)
      {
        ValveStatusMessage = string.Format("Waiting on Cycle: {0} Attempt: {1}", Cycles, AttemptCount);
        Cycles++;
        return false;
      }

      if (SetValvePosition(targetPosition, currentVoltage))
      {
        ResetValveCounters();
        IsValveMoveFinished = true;
        return true;
      }
      AttemptCount++;
      Cycles = 1;
      return false;
    }

    #endregion

    #region Support

    /// <summary>
    /// Distance from current down to target along the range. When the target is higher, the move
    /// wraps over VOLTAGE_CAP: current 1.0 and target 4.528 give (5 - 4.528) + 1.0 = 1.472, while
    /// current 4.84 and target 4.528 give 0.312. For values between 0 and VOLTAGE_CAP the result is
    /// never negative.
    /// </summary>
    protected virtual double GetVoltageDifference(double currentVoltage, double targetVoltage)
    {
      if (targetVoltage > currentVoltage)
      {
        return (VOLTAGE_CAP - targetVoltage) + currentVoltage;
      }

      return currentVoltage - targetVoltage;
    }

    /// <summary>
    /// Equal position numbers count as arrival. Otherwise it sends one move and returns false, so
    /// SetPosition counts an attempt.
    /// </summary>
    protected virtual bool SetValvePosition(int targetPosition, double currentVoltage)
    {
      int currentPosition = GetCurrentPositionAsInt(currentVoltage);
      if (currentPosition == targetPosition)
      {
        ValveStatusMessage = "Success - Valve at target position";
        return true;
      }

      WriteCommand(IMSCommands.ExecuteStepsGoto, GetStepsToMove(GetTargetVoltage(targetPosition), currentVoltage).ToString());
      return false;
    }

    // Write Operational Commands
    protected void WriteCommand(IMSCommands command, string value)
    {
      // Without a motor link the command is dropped with no pause. With a closed link the write is
      // skipped, but the pause still happens.
      if (_MForceModel == null) return;
      if (_MForceModel.IsOpen) _MForceModel.Write(_IMSModel.ConvertToBuffer(command, value, true));
      Thread.Sleep(250);
    }

    protected void WriteCommand(IMSCommands command, IMSCommands value)
    {
      if (_MForceModel == null) return;
      if (_MForceModel.IsOpen) _MForceModel.Write(_IMSModel.ConvertToBuffer(command, Enum.GetName(typeof(IMSCommands), value), true));
      Thread.Sleep(50);
    }

    #endregion

    #region Initialization

    private void Initialize(MForceModel mForceModel, IMSModel iMSModel, byte maxAttemptsCount)
    {
      _MForceModel = mForceModel;
      _IMSModel = iMSModel;
      _MaxAttemptsCount = maxAttemptsCount;
      IsValveMoveFinished = true;
    }

    #endregion

    #region Must Override

    public abstract string GetCurrentPosition(double currentVoltage);
    public abstract double GetTargetVoltage(int position);
    protected abstract int GetCurrentPositionAsInt(double currentVoltage);
    protected abstract long GetStepsToMove(double targetVoltage, double currentVoltage);

    #endregion
    #endregion
  }
}
