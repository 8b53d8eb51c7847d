/*
 * Holds the voltage thresholds and target voltages that a two-way valve controller works with, as
 * bindable properties on top of the shared valve controller. Each setter goes through SetProperty,
 * which stores the value and raises PropertyChanged only when it differs from the stored one.
 * TwoWayValveController uses the flow, off and stall values to sort a reading into upper, off or
 * lower bands, and the three Target values to pick the voltage to drive toward.
 */
using Belrador.Common.Support.Valves.TwoWayValves;
using Belrador.Common.Support.Valves.ValveParametersBase;
namespace Belrador.Common.Support.Valves.Base
{
  public abstract class TwoWayValveControllerBase : ValveControllerBase
  {
    /// <summary>
    /// Passes the parameters model to the base constructor, which takes the motor link, protocol
    /// model and attempt limit from it.
    /// </summary>
    public TwoWayValveControllerBase(TwoWayValveParametersModel valveParametersModel)
      : base(valveParametersModel)
    {
    }
    private double _LowerFlowVoltage;
    public double LowerFlowVoltage
    {
      get { return _LowerFlowVoltage; }
      set
      {
        SetProperty(ref _LowerFlowVoltage, value);
      }
    }

    private double _LowerOffVoltage;
    public double LowerOffVoltage
    {
      get { return _LowerOffVoltage; }
      set
      {
        SetProperty(ref _LowerOffVoltage, value);
      }
    }

    private double _LowerStallVoltage;
    public double LowerStallVoltage
    {
      get { return _LowerStallVoltage; }
      set
      {
        SetProperty(ref _LowerStallVoltage, value);
      }
    }

    private double _TargetLower;
    public double TargetLower
    {
      get { return _TargetLower; }
      set
      {
        SetProperty(ref _TargetLower, value);
      }
    }

    private double _TargetUpper;
    public double TargetUpper
    {
      get { return _TargetUpper; }
      set
      {
        SetProperty(ref _TargetUpper, value);
      }
    }

    private double _TargetOff;
    public double TargetOff
    {
      get { return _TargetOff; }
      set
      {
        SetProperty(ref _TargetOff, value);
      }
    }

    private double _UpperFlowVoltage;
    public double UpperFlowVoltage
    {
      get { return _UpperFlowVoltage; }
      set
      {
        SetProperty(ref _UpperFlowVoltage, value);
      }
    }

    private double _UpperOffVoltage;
    public double UpperOffVoltage
    {
      get { return _UpperOffVoltage; }
      set
      {
        SetProperty(ref _UpperOffVoltage, value);
      }
    }

    private double _UpperStallVoltage;
    public double UpperStallVoltage
    {
      get { return _UpperStallVoltage; }
      set
      {
        SetProperty(ref _UpperStallVoltage, value);
      }
    }
  }
}
