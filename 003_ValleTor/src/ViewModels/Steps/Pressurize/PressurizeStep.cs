/*
 * Fills a canister to a target pressure by stepping a flow-controller setpoint down through
 * calibrated flow tiers. The base class runs Tick repeatedly, with Start first and Finish or Skip
 * last. For the first ten seconds of ticks the step only waits for the pressure to settle, and
 * after that it records the initial pressure once. Each later tick compares the averaged pressure
 * with TargetPsia and picks a DAC value from the calibration tiers. It cuts flow once the average
 * reaches the target and ends the fill after the pressure has held there for about fifteen
 * seconds.
 */
using System;
using System.Diagnostics;
using Belrador.Common.Models.Communications;
using Belrador.Common.Models.SL2;
using ValleTor.Enums;
using Belrador.MVVM.Commands;
using ValleTor.Models.Instruments;
using ValleTor.Models.Methods;
using ValleTor.ViewModels.Pressurize;
using ValleTor.ViewModels.Steps.ViewModelBase;

namespace ValleTor.ViewModels.Steps.Pressurize
{
  public class PressurizeStep : StepViewModelBase
  {
    #region Private Fields

    /// <summary>
    /// Seconds the first ticks wait, doing nothing else, before any pressure is read as a fill
    /// endpoint.
    /// </summary>
    private const double STABILIZE_DURATION_SECS = 10.0;
    /// <summary>
    /// Upper bound on the DAC setpoint. It starts at 255 in Start, and each tier can only lower it.
    /// For example, with HighFlow 200 and MediumFlow 120, the high tier gives 200 and the medium
    /// tier gives 120. If the high tier is reached again after that, it still uses 120.
    /// </summary>
    private byte _DACMax;
    private double _LocalInitialPsia;
    /// <summary>
    /// Holds DateTimeOffset.MinValue as a sentinel for "not started". Both
    /// StartStabilizeTimerIfReset and _StabilizeTimerElapsedSeconds test for it.
    /// </summary>
    private DateTimeOffset _StabilizeStartTime;
    private bool _UseTrickleFlow;

    /// <summary>
    /// Guards the one-time recording of the initial pressure after stabilization. It also stops the
    /// stabilize timer from being started again once the fill is under way.
    /// </summary>
    private bool _IsInitialPsiaRecorded;

    #endregion

    /// <summary>
    /// Measures how long the averaged pressure has stayed at or above target with flow cut. The
    /// fill ends only after this runs past 15 seconds, and any tick that goes back to filling
    /// restarts it.
    /// </summary>
    System.Diagnostics.Stopwatch _AtTargetStopwatch = new Stopwatch();


    #region Private Properties

    private PressurizeViewModel _PressurizeViewModel
    {
      get { return RunParametersModel.PressurizeViewModel; }
    }

    #endregion

    #region Constructors

    /// <summary>
    ///
    /// </summary>
    /// <param name="runParametersModel"></param>
    /// <param name="currentEvent"></param>
    public PressurizeStep(RunParametersModel runParametersModel, string currentEvent = "PressurizeStep")
      : base(runParametersModel, currentEvent)
    {
      // The MinValue sentinel means the first Tick starts the stabilize wait.
      _StabilizeStartTime = DateTimeOffset.MinValue;
      _IsInitialPsiaRecorded = false;
      SetTickAction(Tick);
    }

    #endregion

    #region Overridden Methods

    /// <summary>
    /// End run
    /// </summary>
    /// <returns></returns>
    protected override StatusObject Finish()
    {
      StatusMessage = "Finished";
      InstrumentInternalModel.IsPressurizingCanister = false;
      StopTimer();
      ShutOffAllChannels();
      return new StatusObject(Belrador.Common.Models.Communications.Status.Success);
    }

    protected override StatusObject Skip()
    {
      StatusMessage = "Skipping";
      return new StatusObject(Belrador.Common.Models.Communications.Status.Success);
    }

    protected override StatusObject Start()
    {
      _UseTrickleFlow = false;
      // Records a provisional initial pressure when the step starts. Tick overwrites it once the
      // stabilize wait is over.
      _PressurizeViewModel.PressurizeInitialPsia = Math.Round(PressureAverage, 2);
      InstrumentInternalModel.IsPressurizingCanister = true;
      TargetPsia = _PressurizeViewModel.PressurizeTargetPsia;
      _LocalInitialPsia = _PressurizeViewModel.PressurizeInitialPsia;
      // Resets the DAC ceiling to the full byte range so the first tier chosen can set it.
      _DACMax = 255;
      return new StatusObject(Belrador.Common.Models.Communications.Status.Success);
    }

    #endregion


    private void CleanUp(double averagePressure)
    {
        CurrentChannelFlow.SetpointModel.Value = 0;
        // Records the ending pressure from the live average rather than the rounded value used for
        // the decision.
        _PressurizeViewModel.EndPsia = PressureAverage;
        StatusMessage = "Pressurization Complete.";
        StopTimer();
    }

    private void StartStabilizeTimerIfReset()
    {
      if (_StabilizeStartTime.Equals(DateTimeOffset.MinValue))
      {
        _StabilizeStartTime = DateTimeOffset.UtcNow;
      }
    }

    /// <summary>
    /// Gives 0 while the sentinel is set, and otherwise the seconds since the stabilize wait began.
    /// </summary>
    private double _StabilizeTimerElapsedSeconds
    {
      get
      {
        if (_StabilizeStartTime.Equals(DateTimeOffset.MinValue))
        {
          return 0;
        }
        return DateTimeOffset.UtcNow.Subtract(_StabilizeStartTime).TotalSeconds;
      }
    }

    #region Event Handlers

    /// <summary>
    /// Runs once per timer tick. It returns early while errored or cancelled, and an exception sets
    /// IsErrored so later ticks do nothing.
    /// </summary>
    private void Tick()
    {
      /*
       * Dont do anything else if there's an error
       */
      if (IsErrored)
        return;

      if (IsCancelled)
        return;

      SendLinkActive();

      // Starts the stabilize wait only before the initial pressure is recorded; the helper ignores
      // repeat calls.
      if (!_IsInitialPsiaRecorded)
      {
        StartStabilizeTimerIfReset();
      }

      try
      {
        /*
         * Wait for Pressure to stabilize before determining endpoints
         */
        if (_StabilizeTimerElapsedSeconds < STABILIZE_DURATION_SECS)
        {
          StatusMessage = string.Format("Waiting {0}s for stable pressure - {1}s",
            STABILIZE_DURATION_SECS, Math.Round(_StabilizeTimerElapsedSeconds));
          return;
        }
        // The first tick after the ten-second wait takes the settled average as the initial
        // pressure.
        if (!_IsInitialPsiaRecorded)
        {
          _PressurizeViewModel.PressurizeInitialPsia = PressureAverage;
          _IsInitialPsiaRecorded = true;
        }

        const double PRESSURE_VARIANCE = 0.01;
        // The branch tests use the rounded average, while the remaining delta uses the rounded
        // instantaneous reading. With target 30.00 and pressure 29.47, the delta is 0.53.
        double pressure = Math.Round(Pressure, 2);
        double averagePressure = Math.Round(PressureAverage, 2);
        var calculatedDelta = Math.Round(TargetPsia - pressure, 2);

        // Progress is the average as a share of the target. With average 14.7 and target 29.4,
        // this gives 50.
        PercentageComplete = Math.Round((averagePressure / TargetPsia) * 100, 0);

        /*
         * Within 0.01 psia, done
         */
        if (averagePressure >= TargetPsia - PRESSURE_VARIANCE && _AtTargetStopwatch.Elapsed.TotalSeconds > 15)        
        {
          // Ends the fill once the average is within 0.01 of target and the at-target stopwatch
          // has passed 15 seconds.
          CleanUp(averagePressure);
        }
        
        else if (averagePressure >= TargetPsia && _AtTargetStopwatch.Elapsed.TotalSeconds < 15)
        {
          // Once the average reaches target, flow is held at zero. The stopwatch starts on the
          // first such tick and keeps running while the average stays there.
          if (!_AtTargetStopwatch.IsRunning)
            _AtTargetStopwatch.Restart();

          StatusMessage = string.Format("Stopping Flow {0}. DAC {1}.", _AtTargetStopwatch.Elapsed.TotalSeconds.ToString("N0"),
          CurrentChannelFlow.SetpointModel.Value);
          CurrentChannelFlow.SetpointModel.Value = 0;
        }
        else
        {
          
          // Every tick that needs more filling restarts the hold time, so the 15 seconds must be
          // unbroken.
          _AtTargetStopwatch.Restart();
          // The tiers are tried from high to slow, and each needs a positive delta above its
          // cutoff. Once trickle flow has been latched, none of these three run again.
          if (calculatedDelta > CalibrationViewModel.HighFlowCutoff
            && calculatedDelta > 0
            && !_UseTrickleFlow)
          {
            if (_DACMax >= CalibrationViewModel.Channel1.HighFlow)
              _DACMax = CalibrationViewModel.Channel1.HighFlow;

            StatusMessage = string.Format("High Flow {0}. DAC {1}", calculatedDelta,
              CurrentChannelFlow.SetpointModel.Value);
            CurrentChannelFlow.SetpointModel.Value = _DACMax;
          }
          else if (calculatedDelta > CalibrationViewModel.MediumFlowCutoff
            && calculatedDelta > 0
            && !_UseTrickleFlow)
          {
            if (_DACMax >= CalibrationViewModel.Channel1.MediumFlow)
              _DACMax = CalibrationViewModel.Channel1.MediumFlow;

            StatusMessage = string.Format("Medium Flow {0}. DAC {1}", calculatedDelta,
              CurrentChannelFlow.SetpointModel.Value);
            CurrentChannelFlow.SetpointModel.Value = _DACMax;
          }
          else if (calculatedDelta > CalibrationViewModel.SlowFlowCutoff
            && calculatedDelta > 0
            && !_UseTrickleFlow)
          {
            if (_DACMax >= CalibrationViewModel.Channel1.SlowFlow)
              _DACMax = CalibrationViewModel.Channel1.SlowFlow;

            StatusMessage = string.Format("Slow Flow {0}. DAC {1}", calculatedDelta,
              CurrentChannelFlow.SetpointModel.Value);
            CurrentChannelFlow.SetpointModel.Value = _DACMax;
          }

          else if (calculatedDelta <= CalibrationViewModel.SlowFlowCutoff
            && calculatedDelta > 0
            && averagePressure < TargetPsia + PRESSURE_VARIANCE)
          {
            // Latches trickle mode: from here on, only the trickle-based branches or the stop
            // branch can apply.
            _UseTrickleFlow = true;
            if (_DACMax >= CalibrationViewModel.Channel1.TrickleFlow)
              _DACMax = CalibrationViewModel.Channel1.TrickleFlow;

            StatusMessage = string.Format("Trickle Flow {0}. DAC {1}", calculatedDelta,
              CurrentChannelFlow.SetpointModel.Value);
            CurrentChannelFlow.SetpointModel.Value = _DACMax;
          }
          else if (calculatedDelta > CalibrationViewModel.SlowFlowCutoff
            && calculatedDelta > 0
            && averagePressure < TargetPsia + PRESSURE_VARIANCE)
          {
            // Reached only after trickle mode is latched and the delta has grown back above the
            // slow cutoff. Flow stays at the trickle DAC instead of going back up a tier.
            _UseTrickleFlow = true;
            if (_DACMax >= CalibrationViewModel.Channel1.TrickleFlow)
              _DACMax = CalibrationViewModel.Channel1.TrickleFlow;

            StatusMessage = string.Format("Finalizing Flow {0}. DAC {1}", calculatedDelta,
              CurrentChannelFlow.SetpointModel.Value);
            CurrentChannelFlow.SetpointModel.Value = _DACMax;
          }
          else if (pressure >= TargetPsia + PRESSURE_VARIANCE)
          {
            // Cuts flow when the instantaneous pressure overshoots. If no branch matches, the
            // setpoint is left as it was.
            StatusMessage = string.Format("Stopping Flow {0}. DAC {1}.", _AtTargetStopwatch.Elapsed.Seconds.ToString(),
              CurrentChannelFlow.SetpointModel.Value);
            CurrentChannelFlow.SetpointModel.Value = 0;
          }
        }

      }
      catch (Exception e)
      {
        // Records the failure and sets IsErrored, which makes every later Tick return at once.
        ErrorMessage = string.Format("Error:{0}.", e.Message);
        IsErrored = true;
      }
    }

    #endregion
  }
}
