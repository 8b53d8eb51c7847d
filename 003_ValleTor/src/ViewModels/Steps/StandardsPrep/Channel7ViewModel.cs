/*
 * Fills the current channel toward a target pressure by choosing one of four calibrated flow
 * setpoints, based on how far the live pressure is below target. Flow stops once the averaged
 * pressure passes the target, and the step then waits for that pressure to hold. Start fixes the
 * target and a tolerance band and clears the fill and stabilize flags. Each timer tick runs Tick,
 * which either stops flow, finishes, starts the stabilize clock or refills. The fill and stabilize
 * flags, the stabilize start time and an at-target counter carry state between ticks.
 */
using System;
using Belrador.Common.Models.Communications;
using ValleTor.Models.Instruments;
using ValleTor.Models.Messages;
using ValleTor.Models.Methods;
using ValleTor.ViewModels.Steps.ViewModelBase;

namespace ValleTor.ViewModels.Steps.StandardsPrep
{
    /// <summary>
    /// Completion here depends on averaged pressure readings and a hold period rather than on fixed
    /// fill durations.
    /// </summary>
    public class Channel7ViewModel : StepViewModelBase
    {
        #region Fields
        /// <summary>
        /// Half-width of the band around the target; a target of 25.00 gives a lower bound of 24.99
        /// for the completion check.
        /// </summary>
        private const double FILL_FINISHED_TOLERANCE = 0.01;
        /// <summary>
        /// Once the at-target counter exceeds this, the completion check accepts the pressure
        /// without the 30-second wait, which happens on the sixth stop at target.
        /// </summary>
        private const int MAX_FILL_ATTEMPTS = 5;
        private const double STABILIZE_DURATION_SEC = 30;

        private int _AtTargetPsiaCount;
        /// <summary>
        /// Holds the last flow level chosen in Tick. Start sets 255, but Tick writes it to the
        /// setpoint only after choosing a flow tier.
        /// </summary>
        private byte _DACSetpoint;
        private DateTime _DT;
        private double _InitialPressure;
        private bool _IsFilling;
        /// <summary>
        /// True while waiting for the averaged pressure to hold. It is cleared on any tick that
        /// begins with filling active.
        /// </summary>
        private bool _IsStabilizing;
        private double _MaxAllowedTargetPsia;
        private double _MinAllowedTargetPsia;
        /// <summary>
        /// DateTimeOffset.MinValue means the stabilize clock is not running.
        /// </summary>
        private DateTimeOffset _StabilizeStartTime;

        #endregion Fields

        #region Constructor
        public Channel7ViewModel(RunParametersModel runParametersModel, string currentEvent = MessageModel.Channel7Step)
            : base(runParametersModel, currentEvent)
        {
            SetTickAction(Tick);
        }

        #endregion Constructor

        #region Methods

        protected override StatusObject Finish()
        {
            StatusMessage = "Finished";

            StopTimer();

            ShutOffAllChannels();

            return new StatusObject(Status.Success);
        }

        protected override StatusObject Skip()
        {
            StatusMessage = "Skipping";

            return new StatusObject(Status.Success);
        }

        protected override StatusObject Start()
        {
            _DACSetpoint = 255;

            _AtTargetPsiaCount = 0;

            _DT = DateTime.Now;

            ResetStabilizeStartTime();

            // Target, target differential and initial pressure come from the method and the last
            // completed channel only when no target is set. A nonzero TargetPsia is kept, and
            // these fields are left as they are.
            if (TargetPsia == 0)
            {
                TargetPsia = Math.Round(CurrentChannelMethod.TargetPsia, 2);

                // The differential is measured from the final pressure of the previously completed
                // channel, rounded to two places.
                CurrentChannelMethod.TargetPsid = Math.Round(TargetPsia - MethodViewModel.LastCompletedChannel.FinalPsia, 2);

                _InitialPressure = Math.Round(MethodViewModel.LastCompletedChannel.FinalPsia, 2);

                CurrentChannelMethod.InitialPsia = _InitialPressure;
            }

            _MinAllowedTargetPsia = TargetPsia - FILL_FINISHED_TOLERANCE;
            _MaxAllowedTargetPsia = TargetPsia + FILL_FINISHED_TOLERANCE;

            CurrentChannelMethod.IsActive = true;

            // With both flags false, the first tick goes straight to filling unless the average
            // already meets the target, in which case it starts the stabilize wait.
            _IsFilling = false;
            _IsStabilizing = false;

            return new StatusObject(Status.Success);
        }

        private void CleanUp(double averagePressure)
        {
            CurrentChannelFlow.SetpointModel.Value = 0;

            StatusMessage = $"{MethodViewModel.Channel7.Title} Complete.";

            CurrentChannelMethod.FinalPsia = averagePressure;
            // The final differential is not rounded here, unlike the start values.
            CurrentChannelMethod.FinalPsid = averagePressure - _InitialPressure;

            // Runs after FinalPsia and FinalPsid are assigned on the current channel method.
            ChannelMethodHelper.CalculateAndSetErrorRatio(CurrentChannelMethod);

            CurrentChannelMethod.Duration = new TimeSpan(Elapsed.Hours, Elapsed.Minutes, Elapsed.Seconds);
            CurrentChannelMethod.DurationSeconds = Elapsed.Seconds.ToString("D2");
            CurrentChannelMethod.DurationMinutes = Elapsed.Minutes.ToString("D2");
            CurrentChannelMethod.DurationHours = Elapsed.Hours.ToString("D2");

            CurrentChannelMethod.IsActive = false;
            CurrentChannelMethod.IsComplete = true;

            StopTimer();
        }

        private double GetStabilizingElapsedSeconds()
        {
            // Returns 0 while the clock is reset, so the 30-second check cannot pass before
            // stabilizing has begun.
            if (_StabilizeStartTime.Equals(DateTimeOffset.MinValue))
            {
                return 0;
            }

            // Uses UTC on both sides, matching StartStabilizeStartTimeIfReset.
            return DateTimeOffset.UtcNow.Subtract(_StabilizeStartTime).TotalSeconds;
        }

        private bool IsPsiaAtMaxTargetPsiaAndFilling(double averagePsia)
        {
            // Requires strictly above target and filling active; a reading exactly at target
            // leaves the flow on.
            if (averagePsia <= TargetPsia) return false;

            if (!_IsFilling) return false;

            // Target Psia reached.
            return true;
        }

        private bool IsPsiaAtMaxTargetPsiaAndNotStable(double averagePsia)
        {
            // Requires flow already off, an average at or above target and no stabilize wait in
            // progress, so it is true only on the tick that should start the wait.
            if (_IsFilling) return false;

            if (averagePsia < TargetPsia) return false;

            // Wait for 30 second debounce
            if (_IsStabilizing) return false;

            // Target Psia reached.
            return true;
        }

        private bool IsStableTargetPsiaAchieved(double averagePressure)
        {
            if (_IsFilling) return false;

            if (averagePressure < _MinAllowedTargetPsia) return false;

            // After more than MAX_FILL_ATTEMPTS stops at target, the wait is skipped and any
            // average at or above the lower bound is accepted at once.
            if (_AtTargetPsiaCount > MAX_FILL_ATTEMPTS) return true;

            if (GetStabilizingElapsedSeconds() < STABILIZE_DURATION_SEC) return false;

            // Metric achieved
            return true;
        }

        private void ResetStabilizeStartTime()
        {
            _StabilizeStartTime = DateTimeOffset.MinValue;
        }

        /// <summary>
        /// Only the first call after a reset stamps the time, so repeated calls do not restart the
        /// 30 seconds.
        /// </summary>
        private void StartStabilizeStartTimeIfReset()
        {
            // Timer is reset.
            if (_StabilizeStartTime.Equals(DateTimeOffset.MinValue))
            {
                _StabilizeStartTime = DateTimeOffset.UtcNow;
            }
        }

        /// <summary>
        /// On tick.
        /// </summary>
        private void Tick()
        {
            if (IsErrored) return;
            if (IsCancelled) return;

            SendLinkActive();

            try
            {
                // Delta uses the instantaneous pressure, while every decision below uses the
                // averaged one.
                var pressure = Math.Round(Pressure, 2);

                var averagePsia = Math.Round(PressureAverage, 2);

                var deltaPsia = Math.Round(TargetPsia - pressure, 2);

                // Clamped so a live reading above target gives 0, which falls to the lowest fill
                // tier when the cutoffs are non-negative.
                if (deltaPsia < 0)
                {
                    deltaPsia = 0;
                }

                // Stage fill percentage.
                PercentageComplete = Math.Round((averagePsia / TargetPsia) * 100, 0);

                // Any tick that starts while filling cancels the stabilize wait, so the wait
                // restarts from zero after flow stops.
                if (_IsFilling)
                {
                    // Prepare to debounce.
                    _IsStabilizing = false;

                    ResetStabilizeStartTime();
                }

                // Order matters: an overshooting fill is stopped first, then completion is
                // checked, then a stabilize wait is started. Each returns, so one tick takes at
                // most one of these actions.
                if (IsPsiaAtMaxTargetPsiaAndFilling(averagePsia))
                {
                    _IsFilling = false;

                    CurrentChannelFlow.SetpointModel.Value = 0;

                    // The counter rising here is what eventually lets the completion check skip
                    // the wait.
                    StatusMessage = "At Target Psia - Flow Stopped";

                    // Cap at target psia to begin stabilizing check.
                    _AtTargetPsiaCount++;

                    return;
                }

                // Completion is possible only on a tick that starts with filling off, and CleanUp
                // zeroes the setpoint anyway.
                if (IsStableTargetPsiaAchieved(averagePsia))
                {
                    CleanUp(averagePsia);

                    return;
                }

                if (IsPsiaAtMaxTargetPsiaAndNotStable(averagePsia))
                {
                    // From now on IsPsiaAtMaxTargetPsiaAndNotStable returns false. Later ticks
                    // fall through to the message and, if the average drops below target, to
                    // refilling.
                    _IsStabilizing = true;

                    StartStabilizeStartTimeIfReset();

                    return;
                }
                // Show Stabilizing Message
                if (_IsStabilizing)
                {
                    // Shows the wait length and the elapsed seconds, rounded to whole seconds.
                    StatusMessage = $"Wait {STABILIZE_DURATION_SEC}s for stable reading - {Math.Round(GetStabilizingElapsedSeconds(), 0)}s";
                }

                // ======= Filling Zone ============================

                // Already filled to max by stage target
                if (averagePsia >= TargetPsia) return;


                // Filling:

                // Fill with largest cutoff chunk.
                if (deltaPsia > CalibrationViewModel.HighFlowCutoff)
                {
                    // Tiers are tried from largest to smallest cutoff. A delta above
                    // HighFlowCutoff takes the high setpoint; one above MediumFlowCutoff but not
                    // above HighFlowCutoff takes the medium one. All setpoints come from the
                    // Channel1 calibration entry.
                    _DACSetpoint = CalibrationViewModel.Channel1.HighFlow;

                    StatusMessage = $"Filling with High Flow. DAC {CurrentChannelFlow.SetpointModel.Value}";

                    // Setting _IsFilling makes the next tick reset any stabilize wait and lets the
                    // overshoot check stop the flow.
                    _IsFilling = true;

                    CurrentChannelFlow.SetpointModel.Value = _DACSetpoint;

                    return;
                }

                // Fill with medium size chunk.
                if (deltaPsia > CalibrationViewModel.MediumFlowCutoff)
                {
                    _DACSetpoint = CalibrationViewModel.Channel1.MediumFlow;

                    StatusMessage = $"Filling with Medium Flow. DAC {CurrentChannelFlow.SetpointModel.Value}";

                    CurrentChannelFlow.SetpointModel.Value = _DACSetpoint;

                    _IsFilling = true;

                    return;
                }

                // Fill with low flow
                if (deltaPsia > CalibrationViewModel.SlowFlowCutoff)
                {
                    _DACSetpoint = CalibrationViewModel.Channel1.SlowFlow;

                    StatusMessage = $"Filling with Slow Flow. DAC {CurrentChannelFlow.SetpointModel.Value}";

                    CurrentChannelFlow.SetpointModel.Value = _DACSetpoint;

                    _IsFilling = true;

                    return;
                }

                // Trickle Fill.
                if (deltaPsia <= CalibrationViewModel.SlowFlowCutoff)
                {
                    // Reached only when every higher cutoff failed, so it takes all remaining
                    // deltas at or below SlowFlowCutoff.
                    _DACSetpoint = CalibrationViewModel.Channel1.TrickleFlow;

                    StatusMessage = $"Filling with Trickle Flow. DAC {CurrentChannelFlow.SetpointModel.Value}";

                    CurrentChannelFlow.SetpointModel.Value = _DACSetpoint;

                    _IsFilling = true;

                    return;
                }
            }
            catch (Exception ex)
            {
                // Unlike Channel1ViewModel, the message omits the event name. IsErrored then makes
                // every later tick return at once.
                ErrorMessage = $"Error:{ex.Message}.";

                IsErrored = true;
            }
        }

        #endregion Methods
    }
}
