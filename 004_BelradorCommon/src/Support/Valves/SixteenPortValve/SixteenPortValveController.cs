/*
 * Drives the sixteen-port rotary valve through the shared retry loop, with readings and targets
 * mapped through SixteenPortValvePositionsHelper and its converter. It also forwards the motor
 * link's IsCommunicating changes as its own PropertyChanged and keeps the status message in step
 * with the link.
 */
using Prism.Mvvm;
using Belrador.Common.Support.Valves.Base;
using Belrador.Common.Support.Valves.ValveParametersBase;
using Belrador.IMS.Enums;
using System;
using System.ComponentModel;

namespace Belrador.Common.Support.Valves.SixteenPortValve
{
  public sealed class SixteenPortValveController : ValveControllerBase
  {
    #region Constructors

    public SixteenPortValveController(ValveParametersModelBase valveParameters)
      : base(valveParameters)
    {
      // Without a motor link, no handler is attached and the status message is left unset.
      if (ValveParameters.MForceModel != null)
      {
        SetMessageIfNotCommunicating();
        ValveParameters.MForceModel.PropertyChanged += MForceModel_PropertyChanged;
      }
    }

    #endregion

    #region Fields

    private const double STEPS_PER_VOLT = 140600;

    #endregion

    #region Methods

    /// <summary>
    /// A reading outside every position window becomes unknown, which the converter turns into 0.
    /// </summary>
    protected override int GetCurrentPositionAsInt(double currentVoltage)
    {
      SixteenPortValvePositions position = GetCurrentSixteenPortPosition(currentVoltage);
      return SixteenPortValvePositionsConverter.ConvertToInt32(position);
    }

    public override string GetCurrentPosition(double currentVoltage)
    {
      return SixteenPortValvePositionsConverter.ConvertToString(GetCurrentSixteenPortPosition(currentVoltage));
    }

    /// <summary>
    /// Numbers outside 1 to 16, including 0, map to a position with no stored voltage, so the
    /// result is 0.
    /// </summary>
    public override double GetTargetVoltage(int position)
    {
      SixteenPortValvePositions portPosition = SixteenPortValvePositionsConverter.GetPositionFromInt32(position);
      return SixteenPortValvePositionsHelper.GetTargetVoltage(portPosition);
    }

    /// <summary>
    /// 140600 steps per volt on the wrapping difference: 1.472 volts gives 206963.2, rounded to
    /// 206963 steps. For in-range values the count is never negative.
    /// </summary>
    protected override long GetStepsToMove(double targetVoltage, double currentVoltage)
    {
      return Convert.ToInt64(STEPS_PER_VOLT * GetVoltageDifference(currentVoltage, targetVoltage));
    }

    private SixteenPortValvePositions GetCurrentSixteenPortPosition(double currentVoltage)
    {
      return SixteenPortValvePositionsHelper.GetCurrentPosition(currentVoltage);
    }

    private void MForceModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName.Equals("IsCommunicating"))
      {
        SetMessageIfNotCommunicating();
        OnPropertyChanged(e.PropertyName);
      }
    }

    /// <summary>
    /// Clears the message only when it holds the not-communicating text, so other status text set
    /// by the retry loop survives a reconnect.
    /// </summary>
    private void SetMessageIfNotCommunicating()
    {
      if (!IsCommunicating)
      {
        ValveStatusMessage = NOT_COMMUNICATING_ERROR_MESSAGE;
      }
      else if (!string.IsNullOrEmpty(ValveStatusMessage) && ValveStatusMessage.Equals(NOT_COMMUNICATING_ERROR_MESSAGE))
      {
        ValveStatusMessage = string.Empty;
      }
    }

    #endregion
  }
}
