/*
 * Fills a canister to the spike target pressure by driving the selected channel's setpoint from a
 * timer tick. Start records the starting pressure and the target, and raises
 * IsPressurizingCanister. Tick then waits 10 s for the pressure to settle and records the initial
 * pressure. After that it picks a flow tier from the gap between target and current pressure,
 * stepping down through the high, medium, slow and trickle calibration values. Once the average
 * has held at or above target long enough, CleanUp zeroes the channel and stops the timer, which
 * ends the base DoWork loop; Finish then shuts off the channels.
 */
namespace ValleTor.ViewModels.Steps
{
    using Belrador.Common.Models.Communications;
    using ValleTor.Enums;
    using ValleTor.Models.Instruments;
    using ValleTor.ViewModels.Steps.ViewModelBase;
    using System;
    using System.Diagnostics;

    public class SpikeStep : StepViewModelBase
    {
        #region Constructors

        /// <summary>
        /// Sets the stabilize clock to the MinValue sentinel, which means not yet started, and
        /// passes Tick to SetTickAction; Tick holds all the pressure control for this step.
        /// </summary>
        public SpikeStep(RunParametersModel runParametersModel, string currentEvent = "SpikeStep") : base(runParametersModel, currentEvent)
        {
            _StabilizeStartTime = DateTimeOffset.MinValue;
            SetTickAction(Tick);
        }

        #endregion Constructors

        #region Overrides

        /// <summary>
        /// Runs from DoWork after the poll loop ends normally or on cancel, but not on timeout or
        /// error; it clears the pressurizing flag and zeroes every channel except Error and
        /// Channel7.
        /// </summary>
        protected override StatusObject Finish()
        {
            StatusMessage = "Finished";
            InstrumentInternalModel.IsPressurizingCanister = false;
            StopTimer();
            ShutOffAllChannels();
            return new StatusObject(Status.Success);
        }

        /// <summary>
        /// Only sets the message; DoWork calls Finish right after it, so the channel shut-off still
        /// happens on a cancelled step.
        /// </summary>
        protected override StatusObject Skip()
        {
            StatusMessage = "Skipping";
            return new StatusObject(Status.Success);
        }

        protected override StatusObject Start()
        {
            _UseTrickleFlow = false;
            // Rounded to two places here, but this value is provisional (see Tick).
            _SpikeViewModel.SpikeInitialPsia = Math.Round(PressureAverage, 2);
            InstrumentInternalModel.IsPressurizingCanister = true;
            _LocalInitialPsia = _SpikeViewModel.SpikeInitialPsia;
            TargetPsia = _SpikeViewModel.SpikeTargetPsia;
            // 255 is the Byte maximum, so the first tier reached always lowers _DACMax to that
            // tier's calibration value.
            _DACMax = 255;
            return new StatusObject(Status.Success);
        }

        #endregion Overrides

        #region Methods

        /// <summary>
        /// Ends the fill: zeroes only the selected channel, stores the final average as EndPsia,
        /// and stops the timer so DoWork's IsTimerRunning loop can exit and call Finish.
        /// </summary>
        private void CleanUp(Boolean isCancelled)
        {
            GetChannel(SelectedChannel).SetpointModel.Value = 0;
            _SpikeViewModel.EndPsia = PressureAverage;
            StopTimer();
        }

        /// <summary>
        /// Starts the stabilize clock once; later calls keep the first start time.
        /// </summary>
        private void StartStabilizeTimerIfReset()
        {
            if (_StabilizeStartTime.Equals(DateTimeOffset.MinValue))
            {
                _StabilizeStartTime = DateTimeOffset.UtcNow;
            }
        }

        /// <summary>
        /// Seconds since the stabilize clock started, or 0 while it still holds the MinValue
        /// sentinel.
        /// </summary>
        private Double _StabilizeTimerElapsedSeconds
        {
            get
            {
                if (_StabilizeStartTime.Equals(DateTimeOffset.MinValue))
                {
                    return 0.0;
                }
                else return DateTimeOffset.UtcNow.Subtract(_StabilizeStartTime).TotalSeconds;
            }
        }

        private void Tick()
        {
            // Errored or cancelled ticks do nothing; DoWork sees the same flags and leaves its
            // loop.
            if (IsErrored) return;

            if (IsCancelled) return;

            // Sent on every tick, including during the stabilize wait; it also refreshes
            // TotalElapsed.
            SendLinkActive();

            if (!_IsInitialPsiaRecorded)
            {
                StartStabilizeTimerIfReset();
            }

            try
            {
                // For the first 10 s the tick only reports the progress of the wait and writes no
                // setpoint.
                if (_StabilizeTimerElapsedSeconds < STABILIZE_DURATION_SECS)
                {
                    StatusMessage = string.Format("Waiting {0}s for stable pressure - {1}s", STABILIZE_DURATION_SECS, Math.Round(_StabilizeTimerElapsedSeconds));
                    return;
                }

                if (!_IsInitialPsiaRecorded)
                {
                    // Replaces the rounded value set in Start with the unrounded average taken
                    // after the wait, and only once per step.
                    _SpikeViewModel.SpikeInitialPsia = PressureAverage;
                    _IsInitialPsiaRecorded = true;
                }

                Double tolerance = 0.010;
                // The tier choice uses deltaPressure from the instantaneous reading, while the
                // at-target checks use the average. Example: with target 30.00, a pressure of
                // 27.456 becomes 27.46 and gives a delta of 2.54.
                Double pressure = Math.Round(Pressure, 2);
                Double pressureAverage = Math.Round(PressureAverage, 2);
                Double deltaPressure = Math.Round(TargetPsia - pressure, 2);

                // Example: an average of 15.00 against a target of 30.00 gives 50. A zero target
                // gives infinity or NaN, which the base setter turns into 100 or 0.
                PercentageComplete = Math.Round((pressureAverage / TargetPsia) * 100, 0);

                // Finishes only after the average has held within 0.010 of the target for more
                // than 15 s on _AtTargetStopwatch, so a brief overshoot cannot end the step.
                if (pressureAverage >= (TargetPsia - tolerance) && _AtTargetStopwatch.Elapsed.TotalSeconds > 15.0)
                {
                    CleanUp(IsCancelled);
                    return;
                }

                // While the average is at or above the target, flow is cut and _AtTargetStopwatch
                // runs; each tick below target restarts it, so the 15 s must be continuous.
                if (pressureAverage >= TargetPsia && _AtTargetStopwatch.Elapsed.TotalSeconds < 15.0)
                {
                    if (!_AtTargetStopwatch.IsRunning) _AtTargetStopwatch.Restart();

                    StatusMessage = string.Format("Stopping Flow {0}. DAC {1}.", _AtTargetStopwatch.Elapsed.TotalSeconds.ToString("N0"), GetChannel(SelectedChannel).SetpointModel.Value);
                    GetChannel(SelectedChannel).SetpointModel.Value = 0;

                    return;
                }
                else
                {
                    _AtTargetStopwatch.Restart();
                }

                // Tiers are tried from high to slow, each only while trickle has not been latched.
                // Each tier clamps _DACMax down to its calibration value and never raises it. So
                // with HighFlow 200 and MediumFlow 120, a fall back into the high range after
                // medium keeps 120. The message shows the setpoint from before this tick's write.
                if (deltaPressure > CalibrationViewModel.HighFlowCutoff && deltaPressure > 0 && !_UseTrickleFlow)
                {
                    if (_DACMax >= CalibrationViewModel.GetChannel(SelectedChannel).HighFlow) _DACMax = CalibrationViewModel.GetChannel(SelectedChannel).HighFlow;

                    StatusMessage = string.Format("High Flow {0}. DAC {1}", deltaPressure, GetChannel(SelectedChannel).SetpointModel.Value);
                    GetChannel(SelectedChannel).SetpointModel.Value = _DACMax;
                    return;
                }

                if (deltaPressure > CalibrationViewModel.MediumFlowCutoff && deltaPressure > 0 && !_UseTrickleFlow)
                {
                    if (_DACMax >= CalibrationViewModel.GetChannel(SelectedChannel).MediumFlow) _DACMax = CalibrationViewModel.GetChannel(SelectedChannel).MediumFlow;

                    StatusMessage = string.Format("Medium Flow {0}. DAC {1}", deltaPressure, GetChannel(SelectedChannel).SetpointModel.Value);
                    GetChannel(SelectedChannel).SetpointModel.Value = _DACMax;
                    return;
                }

                if (deltaPressure > CalibrationViewModel.SlowFlowCutoff && deltaPressure > 0 && !_UseTrickleFlow)
                {
                    if (_DACMax >= CalibrationViewModel.GetChannel(SelectedChannel).SlowFlow) _DACMax = CalibrationViewModel.GetChannel(SelectedChannel).SlowFlow;

                    StatusMessage = string.Format("Slow Flow {0}. DAC {1}", deltaPressure, GetChannel(SelectedChannel).SetpointModel.Value);
                    GetChannel(SelectedChannel).SetpointModel.Value = _DACMax;
                    return;
                }

                // Within the slow cutoff, with the average below target plus tolerance, trickle is
                // latched, so the higher tiers are skipped for the rest of the step.
                if (deltaPressure <= CalibrationViewModel.SlowFlowCutoff && deltaPressure > 0 && pressureAverage < (TargetPsia + tolerance))
                {
                    _UseTrickleFlow = true;

                    if (_DACMax >= CalibrationViewModel.GetChannel(SelectedChannel).TrickleFlow) _DACMax = CalibrationViewModel.GetChannel(SelectedChannel).TrickleFlow;

                    StatusMessage = string.Format("Trickle Flow {0}. DAC {1}", deltaPressure, GetChannel(SelectedChannel).SetpointModel.Value);
                    GetChannel(SelectedChannel).SetpointModel.Value = _DACMax;
                    return;
                }

                // Reached only after trickle is latched and the gap has widened past the slow
                // cutoff again; it keeps the trickle DAC value instead of returning to a higher
                // tier.
                if (deltaPressure > CalibrationViewModel.SlowFlowCutoff && deltaPressure > 0 && pressureAverage < (TargetPsia + tolerance))
                {
                    _UseTrickleFlow = true;

                    if (_DACMax >= CalibrationViewModel.GetChannel(SelectedChannel).TrickleFlow) _DACMax = CalibrationViewModel.GetChannel(SelectedChannel).TrickleFlow;

                    StatusMessage = string.Format("Finalizing Flow {0}. DAC {1}", deltaPressure, GetChannel(SelectedChannel).SetpointModel.Value);
                    GetChannel(SelectedChannel).SetpointModel.Value = _DACMax;
                    return;
                }

                // An instantaneous pressure at least 0.010 over target cuts flow. If no branch
                // above matches, for example a delta of 0 while the average is still below target,
                // the setpoint is left as it was.
                if (pressure >= TargetPsia + tolerance)
                {
                    StatusMessage = string.Format("Stopping Flow {0}. DAC {1}.", _AtTargetStopwatch.Elapsed.Seconds, GetChannel(SelectedChannel).SetpointModel.Value);
                    GetChannel(SelectedChannel).SetpointModel.Value = 0;
                    return;
                }
            }
            catch (Exception ex)
            {
                // Any exception sets IsErrored. DoWork then returns Error, or NotCommunicating
                // when LostCommunication is set, and does not call Finish.
                ErrorMessage = string.Format("Error: {0}", ex.Message);
                IsErrored = true;
            }
        }

        #endregion Methods

        #region Data

        private const Double STABILIZE_DURATION_SECS = 10.0;
        /// <summary>
        /// Ceiling for the setpoint. Start resets it to 255, and only the tier branches lower it.
        /// </summary>
        private Byte _DACMax;
        private Double _LocalInitialPsia;
        private DateTimeOffset _StabilizeStartTime;
        /// <summary>
        /// Latch set by the trickle and finalizing branches; nothing in this class clears it except
        /// Start.
        /// </summary>
        private Boolean _UseTrickleFlow;
        private Stopwatch _AtTargetStopwatch = new Stopwatch();
        /// <summary>
        /// Set after the stabilize wait so that the initial pressure is recorded only once.
        /// </summary>
        private Boolean _IsInitialPsiaRecorded;

        #endregion Data

        #region Dependencies

        /// <summary>
        /// Read through RunParametersModel on each access; nothing is cached.
        /// </summary>
        private ValleTor.ViewModels.Spike.SpikeViewModel _SpikeViewModel
        {
            get
            {
                return RunParametersModel.SpikeViewModel;
            }
        }

        #endregion Dependencies
    }
}
