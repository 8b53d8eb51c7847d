/*
 * Fills one channel of a standards preparation to its target pressure. It works as a state machine
 * driven by Tick: Initialize, then Fill, then Stabilize, which either returns to Fill or moves on
 * to Finish. Fill picks a flow tier from the pressure still needed and writes a calibrated DAC
 * value to the channel's flow controller. Stabilize cuts flow and waits, refilling if the average
 * sags below target. On every tick, a fill monitor measures the pressure rise over 30-second
 * windows and raises the DAC when the projected time to target is long. CleanUp writes the final
 * pressures, duration and error ratio back to the channel method.
 */
using System;
using System.Diagnostics;
using Belrador.Common.Models.Communications;
using Belrador.Common.Models.SL2;
using Belrador.MVVM.Commands;
using Belrador.Common.Support.Timers;
using ValleTor.Enums;
using ValleTor.Models.Instruments;
using ValleTor.Models.Methods;
using ValleTor.ViewModels.Steps.ViewModelBase;

namespace ValleTor.ViewModels.Steps.StandardsPrep
{
  public class ChannelFillViewModel : StepViewModelBase
  {
    /// <summary>
    /// Channel 1 aims 0.2 psia under its target and then takes its final reading as the real
    /// target; see AdjustChannel1Results. The fill window sets how close to target counts as
    /// reached.
    /// </summary>
    private const double 
      CHANNEL_1_TARGET_WINDOW = 0.2, // because of the "undershoot" needed for C1
      FILL_PRESSURE_WINDOW = 0.004, // sets how close it needs to get
      MIN_TRICKLE_FLOW_DURATION_MS = 0,
      PRESSURE_VARIANCE = 0.005,
      STABILIZE_DURATION_SECONDS = 30;

    /// <summary>
    /// A refill starts only on the fourth below-target check. After 40 stabilize attempts, channels
    /// other than 1 and 7 finish without waiting.
    /// </summary>
    private const int BELOW_TARGET_COUNT_THRESHOLD = 3,
      MAX_STABILIZE_ATTEMPTS = 40;

    /// <summary>
    /// Times each fill-monitor window. Together with _StartPsia and _EndPsia it yields a rise rate.
    /// </summary>
    private readonly BelradorStopwatch _FillTimer = new BelradorStopwatch();
    private ChannelFillOperations _CurrentOperation;
    private double _CachedInitialPressure,
      _CachedTargetPsid;
    private byte _CurrentDAC;
    private bool _IsChannel1;
    private bool _IsChannel7;
    private bool _IsStabilizing;
    private bool _IsTrickling;
    private int _BelowTargetCount,
        _StabilizeAttempts;
    /// <summary>
    /// Null means no stabilize wait is running, and the elapsed properties then give 0.
    /// </summary>
    private DateTimeOffset? _StabilizeStartTime;
    private DateTimeOffset? _TrickleFlowStartTime;
    private bool _UseTrickleFlow;
    private double _StartPsia,
      _EndPsia;
    /// <summary>
    /// Projected seconds to reach target at the last measured rate. Null means the pressure did not
    /// rise over the window.
    /// </summary>
    private double? _EstTotalSecondsToTarget;
    private FlowSpeeds? _CurrentSpeed;
    private byte _FillDACAdjust;

    private byte _HighFlowSetting
    {
      get
      {
        return CalibrationViewModel.GetChannel(SelectedChannel).HighFlow;
      }
    }

    private bool _IsFillNeeded
    {
      get
      {
        // This getter changes state: it counts checks where the average is below target minus the
        // window. For channel 1 with target 10.0, a check counts only when the average is below
        // 9.796. The counter is not cleared when pressure recovers, only when it fires.
        var target_psia = TargetPsia;
        if (_IsChannel1)
        {
          target_psia -= CHANNEL_1_TARGET_WINDOW;
        }
        if (PressureAverage < target_psia - FILL_PRESSURE_WINDOW)
        {
          _BelowTargetCount++;
          if (_BelowTargetCount > BELOW_TARGET_COUNT_THRESHOLD)
          {
            _BelowTargetCount = 0;
            return true;
          }
        }
        return false;
      }
    }

    private bool _IsHighFlowNeeded
    {
      get
      {
        if (_PsidRemaining > CalibrationViewModel.HighFlowCutoff &&
          !_UseTrickleFlow)
          return true;
        return false;
      }
    }

    private bool _IsMediumFlowNeeded
    {
      get
      {
        if (_PsidRemaining > CalibrationViewModel.MediumFlowCutoff &&
          !_UseTrickleFlow)
          return true;
        return false;
      }
    }

    private bool _IsMinimumTrickleFlowElapsed
    {
      get
      {
        if (!_IsTrickling)
          return true;
        if (_TrickleFlowElapsedMS < MIN_TRICKLE_FLOW_DURATION_MS)
          return false;
        return true;
      }
    }

    private bool _IsReadyToStabilize
    {
      get
      {
        // Uses the higher of the live and averaged pressure, so a fill can count as reached on
        // either one.
        var pressure = Pressure;
        if (PressureAverage > pressure)
          pressure = PressureAverage;
        if (pressure < TargetPsia - FILL_PRESSURE_WINDOW)
          return false;
        if (_IsStabilizing)
          return false;
        if (!_IsMinimumTrickleFlowElapsed)
          return false;
        return true;
      }
    }

    private bool _IsSlowFlowNeeded
    {
      get
      {
        if (_PsidRemaining > CalibrationViewModel.SlowFlowCutoff &&
          !_UseTrickleFlow)
          return true;
        return false;
      }
    }

    private bool _IsStabilizeFinished
    {
      get
      {
        // Channels 1 and 7 always wait the full 30 seconds. Other channels stop waiting once they
        // have used 40 stabilize attempts.
        if (_StabilizeAttempts >= MAX_STABILIZE_ATTEMPTS &&
          !_IsChannel1 && !_IsChannel7)
          return true;
        if (_StabilizeElapsedSeconds > STABILIZE_DURATION_SECONDS)
          return true;
        return false;
      }
    }

    private bool _IsTrickleFlowNeeded
    {
      get
      {
        if (_PsidRemaining <= CalibrationViewModel.SlowFlowCutoff)
          return true;
        return false;
      }
    }

    private byte _MediumFlowSetting
    {
      get
      {
        return CalibrationViewModel.GetChannel(SelectedChannel).MediumFlow;
      }
    }

    private double _PsidRemaining
    {
      get
      {
        // Clamped at zero, so overshoot gives 0 rather than a negative remainder.
        var psid = TargetPsia - Pressure;
        if (psid < 0)
          psid = 0;
        return psid;
      }
    }

    private byte _SlowFlowSetting
    {
      get
      {
        return CalibrationViewModel.GetChannel(SelectedChannel).SlowFlow;
      }
    }

    private double _StabilizeElapsedSeconds
    {
      get
      {
        // Gives 0 while no wait is running, because the start falls back to now.
        return DateTimeOffset.Now.Subtract(_StabilizeStartTime ?? DateTimeOffset.Now).TotalSeconds;
      }
    }

    private double _TrickleFlowElapsedMS
    {
      get
      {
        return DateTimeOffset.Now.Subtract(_TrickleFlowStartTime ?? DateTimeOffset.Now).TotalMilliseconds;
      }
    }

    private byte _TrickleFlowSetting
    {
      get
      {
        return CalibrationViewModel.GetChannel(SelectedChannel).TrickleFlow;
      }
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="runParametersModel"></param>
    /// <param name="currentEvent"></param>
    public ChannelFillViewModel(RunParametersModel runParametersModel, string currentEvent = "ChannelFillStep")
      : base(runParametersModel, currentEvent)
    {
      TimeOutMinutes = 120;
      _CurrentOperation = ChannelFillOperations.None;

      // Channels 1 and 7 take different paths for their targets, initial pressure and results.
      if (runParametersModel.SelectedChannel.Equals(E4700Channels.Channel1))
      {
        _IsChannel1 = true;
      }
      else
      {
        _IsChannel1 = false;
      }

      if (runParametersModel.SelectedChannel.Equals(E4700Channels.Channel7))
      {
        _IsChannel7 = true;
      }
      else
      {
        _IsChannel7 = false;
      }


      SetTickAction(Tick);
    }

    /// <summary>
    /// End run
    /// </summary>
    /// <returns></returns>
    protected override StatusObject Finish()
    {
      StatusMessage = "Finished";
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
      // Restarts the state machine at Initialize and clears the timers. _StabilizeAttempts is not
      // reset here.
      _CurrentOperation = ChannelFillOperations.Initialize;
      _BelowTargetCount = 0;
      StopStabilizeTimer();
      StopTrickleFlowTimer();
      RaisePropertyChanged("PercentageComplete");
      return new StatusObject(Belrador.Common.Models.Communications.Status.Success);
    }

    private void CacheTargetPsid()
    {
      _CachedTargetPsid = CurrentChannelMethod.TargetPsid;
    }

    private void CleanUp()
    {
      StopFlow();
      StatusMessage = string.Format("{0} Complete.", CurrentChannelMethod.Title);
      // FinalPsid is measured from the initial pressure cached at initialization, not from the
      // target.
      CurrentChannelMethod.FinalPsia = Math.Round(PressureAverage, 3);
      CurrentChannelMethod.FinalPsid =
        Math.Round(CurrentChannelMethod.FinalPsia - _CachedInitialPressure, 3);
      // Built from the hours, minutes and seconds parts of Elapsed, so days and fractions of a
      // second are dropped.
      CurrentChannelMethod.Duration = new TimeSpan(Elapsed.Hours, Elapsed.Minutes, Elapsed.Seconds);
      CurrentChannelMethod.DurationSeconds = Elapsed.Seconds.ToString("D2");
      CurrentChannelMethod.DurationMinutes = Elapsed.Minutes.ToString("D2");
      CurrentChannelMethod.DurationHours = Elapsed.Hours.ToString("D2");
      CurrentChannelMethod.IsActive = false;
      CurrentChannelMethod.IsComplete = true;
      // Channel 1 overwrites its target with what was actually reached before the error ratio is
      // computed.
      if (_IsChannel1)
      {
        AdjustChannel1Results();
      }
      ChannelMethodHelper.CalculateAndSetErrorRatio(CurrentChannelMethod);
      StopTimer();
    }

    private void AdjustChannel1Results()
    {
      CurrentChannelMethod.TargetPsia = CurrentChannelMethod.FinalPsia;
      CurrentChannelMethod.TargetPsid = CurrentChannelMethod.FinalPsid;
    }

    private void DisplayFillingMessage(string flowSpeed)
    {
      StatusMessage = string.Format("Filling at {0} Flow. Psid remaining: {1}",
            flowSpeed, Math.Round(_PsidRemaining, 2));
    }

    private void FillChannel()
    {
      // Tried in order of priority: stop and stabilize first, then the highest flow tier whose
      // cutoff the remaining pressure exceeds.
      if (_IsReadyToStabilize)
      {
        StopFlow();
        StartStabilizeTimer();
        _CurrentOperation = ChannelFillOperations.Stabilize;
        return;
      }
      if (_IsHighFlowNeeded)
      {
        StartHighFlow();
        return;
      }
      if (_IsMediumFlowNeeded)
      {
        StartMediumFlow();
        return;
      }
      if (_IsSlowFlowNeeded)
      {
        StartSlowFlow();
        return;
      }
      if (_IsTrickleFlowNeeded)
      {
        StartTrickleFlow();
      }
    }

    private void StartFillMonitor()
    {
      _FillTimer.Restart();
      _StartPsia = PressureAverage;
    }

    private void StopFillMonitor()
    {
      _FillTimer.Stop();
      _EndPsia = PressureAverage;
      // Closes a monitor window. For example, a rise from 10.0 to 10.3 psia over 30 seconds gives
      // 0.01 psia per second. With 1.5 psid remaining, that projects 150 seconds. No rise gives
      // null.
      double
        actual_change = _EndPsia - _StartPsia;
      if (actual_change <= 0)
      {
        _EstTotalSecondsToTarget = null;
        return;
      }
      double
        elapsed = _FillTimer.Elapsed.TotalSeconds,
        rate_of_change_per_second = actual_change / elapsed,
        est_total_seconds_to_target = _PsidRemaining / rate_of_change_per_second;
      _EstTotalSecondsToTarget = est_total_seconds_to_target;
    }

    private void InitializeChannelFillValues()
    {
      _UseTrickleFlow = false;
      _CurrentDAC = 255;
      // The target is set before caching TargetPsid because channel 7 recomputes TargetPsid inside
      // SetTargetPsia.
      SetTargetPsia();
      SetInitialPsia();
      CacheTargetPsid();
      CurrentChannelMethod.IsActive = true;
    }

    private void SetCurrentDAC(int dacValue)
    {
      // Negative values become 0. Any nonzero value gains half the stabilize attempts using
      // integer division, capped at 255: a setting of 100 after 5 attempts becomes 102. An
      // unchanged result returns without logging, while zero is always written.
      var value = dacValue;
      if (value < 0)
        value = 0;
      if (value > 0)
      {
        value += _StabilizeAttempts / 2;
        if (value > 255)
          value = 255;
        if (Convert.ToByte(value) == _CurrentDAC)
          return;
      }
      _CurrentDAC = Convert.ToByte(value);
      Debug.WriteLine(string.Format("Current DAC is now [{0}]", _CurrentDAC));
    }

    /// <summary>
    /// Sets the flow at the specfied FlowSpeeds
    /// </summary>
    /// <param name="flowSpeed">FlowSpeeds</param>
    private void SetFlow(FlowSpeeds flowSpeed)
    {
      // The same speed with a live DAC keeps the current value, so monitor adjustments survive. A
      // change of speed reloads the tier's calibrated value and closes the current monitor window.
      if (
         _CurrentSpeed.HasValue &&
         _CurrentSpeed == flowSpeed && 
         _CurrentDAC > 0
       )
      {
        DisplayFillingMessage(flowSpeed.ToString());
        SetFlowToCurrentDAC();
      }
      else
      {
        StopFillMonitor();
        _CurrentSpeed = flowSpeed;
        switch (flowSpeed)
        {
          case FlowSpeeds.Trickle:
            SetCurrentDAC(_TrickleFlowSetting);
            break;
          case FlowSpeeds.Slow:
            SetCurrentDAC(_SlowFlowSetting);
            break;
          case FlowSpeeds.Medium:
            SetCurrentDAC(_MediumFlowSetting);
            break;
          case FlowSpeeds.High:
            SetCurrentDAC(_HighFlowSetting);
            break;
          default:
            StopFlow();
            break;
        }
        DisplayFillingMessage(flowSpeed.ToString());
        SetFlowToCurrentDAC();
      }
    }

    private void SetFlowToCurrentDAC()
    {
      CurrentChannelFlow.SetpointModel.Value = _CurrentDAC;
    }

    private void SetInitialPsia()
    {
      if (!_IsChannel1)
      {
        // Each channel after the first starts where the last completed channel ended. Channel 1
        // keeps its own InitialPsia.
        CurrentChannelMethod.InitialPsia = MethodViewModel.LastCompletedChannel.FinalPsia;
      }
      _CachedInitialPressure = CurrentChannelMethod.InitialPsia;
    }

    private void SetTargetPsia()
    {
      if (_IsChannel1)
      {
        TargetPsia = CurrentChannelMethod.TargetPsia;
      }
      else
      {
        if (_IsChannel7)
        {
          // Channel 7 aims at the method's overall final pressure and derives its psid from the
          // previous channel's final pressure.
          TargetPsia = MethodViewModel.TargetFinalPsia;
          CurrentChannelMethod.TargetPsid =
            Math.Round(TargetPsia - MethodViewModel.LastCompletedChannel.FinalPsia, 3);
          CurrentChannelMethod.TargetPsia = TargetPsia;
        }
        else
        {
          // Other channels stack their psid on the previous final. For example, 20.000 plus 5.5
          // gives a target of 25.500.
          TargetPsia = Math.Round(MethodViewModel.LastCompletedChannel.FinalPsia +
                        CurrentChannelMethod.TargetPsid, 3);
          CurrentChannelMethod.TargetPsia = TargetPsia;
        }
      }
    }

    private void StabilizeAndMonitor()
    {
      // A refill has priority over finishing, and it clears the stabilize timer so the next
      // stabilize starts fresh.
      if (_IsFillNeeded)
      {
        StopStabilizeTimer();
        _CurrentOperation = ChannelFillOperations.Fill;
      }
      else
      {
        if (_IsStabilizeFinished)
          _CurrentOperation = ChannelFillOperations.Finish;
        else if (_IsStabilizing)
        {
          StatusMessage = string.Format("Flow Stopped. Stabilizing for {0}s. Elapsed: {1}s",
            STABILIZE_DURATION_SECONDS, _StabilizeElapsedSeconds.ToString("N0"));
        }
      }
    }

    private void StartHighFlow()
    {
      SetFlow(FlowSpeeds.High);
    }

    private void StartMediumFlow()
    {
      SetFlow(FlowSpeeds.Medium);
    }

    private void StartSlowFlow()
    {
      SetFlow(FlowSpeeds.Slow);
    }

    private void StartStabilizeTimer()
    {
      _StabilizeStartTime = DateTimeOffset.Now;
      _IsStabilizing = true;
      // Each stabilize counts as an attempt. This raises later DAC values through SetCurrentDAC
      // and can end the wait early through _IsStabilizeFinished.
      _StabilizeAttempts++;
    }

    private void StartTrickleFlow()
    {
      SetFlow(FlowSpeeds.Trickle);
      StartTrickleFlowTimer();
    }

    private void StartTrickleFlowTimer()
    {
      _TrickleFlowStartTime = DateTimeOffset.Now;
      _IsTrickling = true;
    }

    /// <summary>
    /// Writes zero to the controller and ends any trickle timing.
    /// </summary>
    private void StopFlow()
    {
      SetCurrentDAC(0);
      SetFlowToCurrentDAC();
      if (_IsTrickling)
      {
        StopTrickleFlowTimer();
      }
    }

    private void StopStabilizeTimer()
    {
      _StabilizeStartTime = null;
      _IsStabilizing = false;
    }

    private void StopTrickleFlowTimer()
    {
      _TrickleFlowStartTime = null;
      _IsTrickling = false;
    }

    private void Tick()
    {
      /*
       * Dont do anything else if there's an error
       */
      if (IsErrored ||
          IsCancelled)
        return;

      SendLinkActive();

      try
      {
        // The progress and fill-monitor steps run on every tick, whatever the operation. Only
        // after them does the switch act on the current state.
        UpdatePercentageCompleted();

        MonitorFillProgressAndAdjustDACValue();

        switch (_CurrentOperation)
        {
          case ChannelFillOperations.Initialize:
            // Initialization and the first move to Fill happen in a single tick.
            InitializeChannelFillValues();
            _CurrentOperation = ChannelFillOperations.Fill;
            break;
          case ChannelFillOperations.Fill:
            FillChannel();
            break;
          case ChannelFillOperations.Stabilize:
            StabilizeAndMonitor();
            break;
          case ChannelFillOperations.Finish:
            CleanUp();
            break;
          case ChannelFillOperations.None:
          default:
            StopTimer();
            break;
        }
      }
      catch (Exception e)
      {
        ErrorMessage = string.Format("{0} Error:{1}",
          CurrentChannelMethod.Title, e.Message);
        IsErrored = true;
      }
    }

    private void MonitorFillProgressAndAdjustDACValue()
    {
      // With flow off, this closes the window on every tick, so the next nonzero DAC starts a new
      // window.
      if (_CurrentDAC <= 0)
      {
        StopFillMonitor();
        return;
      }

      if (!_FillTimer.IsRunning)
      {
        StartFillMonitor();
        return;
      }

      // Pressure monitoring
      if (_FillTimer.Elapsed.TotalSeconds < STABILIZE_DURATION_SECONDS)
        return;

      // The adjustment is applied once per completed 30-second window. Because SetCurrentDAC adds
      // the stabilize bonus again, DAC 100 with 4 attempts and a null estimate becomes 112.
      StopFillMonitor();

      // The longer the projected time, the larger the step. At 10 seconds or less the DAC is left
      // unchanged but rewritten.
      if (!_EstTotalSecondsToTarget.HasValue)
      {
        SetCurrentDAC(_CurrentDAC + 10);
      }
      else if (_EstTotalSecondsToTarget > 2 * 60)
      {
        SetCurrentDAC(_CurrentDAC + 16);
      }
      else if (_EstTotalSecondsToTarget > 60)
      {
        SetCurrentDAC(_CurrentDAC + 8);
      }
      else if (_EstTotalSecondsToTarget > 30)
      {
        SetCurrentDAC(_CurrentDAC + 2);
      }
      else if (_EstTotalSecondsToTarget > 10)
      {
        SetCurrentDAC(_CurrentDAC + 1);
      }

      // done
      SetFlowToCurrentDAC();
    }

    private void UpdatePercentageCompleted()
    {
      // Progress is the rise since the start as a share of the target psid. For example, initial
      // 5, psid 10 and average 10 give 50.
      PercentageComplete = Math.Round(((PressureAverage - _CachedInitialPressure) / _CachedTargetPsid) * 100, 0);
    }

    #region Nested type: ChannelFillOperations

    /// <summary>
    /// None stops the timer; Finish runs CleanUp, which stops it as well.
    /// </summary>
    private enum ChannelFillOperations
    {
      None,
      Initialize,
      Fill,
      Stabilize,
      Finish
    }
    #endregion

  }
}
