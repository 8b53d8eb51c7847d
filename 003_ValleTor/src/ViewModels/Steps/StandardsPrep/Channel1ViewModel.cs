/*
 * Pressurizes the current channel in timed bursts, driven by a timer tick through a stage machine.
 * Start arms stage One and takes the target from the method's Channel1 entry. Each tick then
 * advances at most one stage, returning early while that stage's wait has not run out. A first
 * timed fill measures how much pressure one calibration fill duration adds, and that rate sizes a
 * second fill. CleanUp writes the initial, final and differential pressures and the run duration
 * back to the method's Channel1 record.
 */
using Belrador.Common.Models.Communications;
using ValleTor.Models.Instruments;
using ValleTor.Models.Messages;
using ValleTor.Models.Methods;
using ValleTor.ViewModels.Steps.ViewModelBase;
using System;

namespace ValleTor.ViewModels.Steps.StandardsPrep
{
    /// <summary>
    /// Channel 1 control logic.
    /// Uses flow control.
    /// DAC control values are relative to a 256 DAC controller.
    /// </summary>
    public class Channel1ViewModel : StepViewModelBase
    {
        #region Fields

        /// <summary>
        /// Start time of the current stage's wait. The default DateTime value means the wait has
        /// not started, so the first tick of a stage stamps it with the current time.
        /// </summary>
        private DateTime _Dt;
        private double _PressureEnd;
        private double _PressureInitial;
        /// <summary>
        /// Length of the second fill in seconds, computed in stage Three and used in stage Four.
        /// </summary>
        private double _Seconds;
        /// <summary>
        /// Starts at Zero. Only Start moves it to One; after that, each stage hands off to the next
        /// by assignment inside Tick.
        /// </summary>
        private Stages _Stage = Stages.Zero;

        #endregion Fields

        #region Constructors

        public Channel1ViewModel(RunParametersModel runParametersModel, string currentEvent = MessageModel.Channel1Step)
            : base(runParametersModel, currentEvent)
        {
            SetTickAction(Tick);
        }

        #endregion Constructors

        #region Methods

        protected override StatusObject Finish()
        {
            StatusMessage = "Finished";

            StopTimer();

            // Finish closes every channel, while Skip only zeroes this channel's setpoint.
            ShutOffAllChannels();

            return new StatusObject(Status.Success);
        }

        protected override StatusObject Skip()
        {
            CurrentChannelFlow.SetpointModel.Value = 0;

            StatusMessage = "Skipping";

            return new StatusObject(Status.Success);
        }

        protected override StatusObject Start()
        {
            _Stage = Stages.One;

            _Dt = DateTime.Now;

            // TargetPsia feeds both the progress percentage and the second-fill calculation in
            // Tick.
            TargetPsia = MethodViewModel.Channel1.TargetPsia;

            return new StatusObject(Status.Success);
        }

        private void CleanUp(double averagePressure)
        {
            CurrentChannelFlow.SetpointModel.Value = 0;

            StatusMessage = $"{MethodViewModel.Channel1.Title} Complete.";

            CurrentChannelMethod.TargetPsia = averagePressure;
            // The differential is rounded to three decimals; for example, an average of 16.734 and
            // an initial 14.70 give 2.034.
            CurrentChannelMethod.TargetPsid = Math.Round(averagePressure - _PressureInitial, 3);

            CurrentChannelMethod.FinalPsia = averagePressure;

            MethodViewModel.Channel1.FinalPsid = Math.Round(averagePressure - _PressureInitial, 3);

            // Only hours, minutes and whole seconds of Elapsed are kept, and each part is also
            // stored as a two-digit string, so 5 seconds becomes "05".
            MethodViewModel.Channel1.Duration = new TimeSpan(Elapsed.Hours, Elapsed.Minutes, Elapsed.Seconds);
            MethodViewModel.Channel1.DurationSeconds = Elapsed.Seconds.ToString("D2");
            MethodViewModel.Channel1.DurationMinutes = Elapsed.Minutes.ToString("D2");
            MethodViewModel.Channel1.DurationHours = Elapsed.Hours.ToString("D2");
            MethodViewModel.Channel1.IsActive = false;
            MethodViewModel.Channel1.IsComplete = true;

            StopTimer();
        }

        private void Tick()
        {
            // Once an exception has set IsErrored, or the step is cancelled, later ticks do
            // nothing.
            if (IsErrored) return;
            if (IsCancelled) return;

            SendLinkActive();

            // Progress is the average pressure as a share of the target; for example, 15 of 20
            // gives 75.
            PercentageComplete = PressureAverage / TargetPsia * 100;

            try
            {
                switch (_Stage)
                {
                    case Stages.One:
                        // For the first 0.2 minutes (12 seconds) after the timer starts, the tick
                        // only shows a message.
                        if (DateTime.Now.Subtract(TimerStartTime).TotalMinutes < .2)
                        {
                            StatusMessage = $"Stabilizing... {DateTime.Now.Subtract(TimerStartTime).TotalSeconds.ToString("N0")} secs";
                            return;
                        }
                        // If the average already exceeds 11, both fills are skipped and the run
                        // goes straight to the final wait.
                        if (PressureAverage > 11)
                        {
                            _Stage = Stages.Five;
                            return;
                        }
                        // The rounded average at this point is the baseline for every differential
                        // computed later.
                        _PressureInitial = Math.Round(PressureAverage, 2);
                        MethodViewModel.Channel1.InitialPsia = _PressureInitial;
                        // Resetting to the default value makes the next stage start its own clock
                        // on its first tick.
                        _Dt = new DateTime();
                        _Stage = Stages.Two;
                        break;

                    case Stages.Two:
                        if (_Dt == new DateTime()) _Dt = DateTime.Now;

                        // InitialFillDuration is divided by 60 to compare in minutes, rounded to
                        // hundredths. Inside that window the setpoint stays at 255, the top of the
                        // 0–255 range.
                        if (DateTime.Now.Subtract(_Dt).TotalMinutes < Math.Round(CalibrationViewModel.InitialFillDuration / 60, 2))
                        {
                            CurrentChannelFlow.SetpointModel.Value = 255;

                            StatusMessage = $"Pressurizing... {DateTime.Now.Subtract(_Dt).TotalSeconds.ToString("N0")} secs";

                            return;
                        }

                        CurrentChannelFlow.SetpointModel.Value = 0;

                        _Dt = new DateTime();

                        _Stage = Stages.Three;
                        break;

                    case Stages.Three:
                        if (_Dt == new DateTime()) _Dt = DateTime.Now;
                        // Waits 0.5 minutes (30 seconds) with flow off before the end pressure is
                        // read.
                        if (DateTime.Now.Subtract(_Dt).TotalMinutes < .5)
                        {
                            StatusMessage = $"Stabilizing... {DateTime.Now.Subtract(_Dt).TotalSeconds.ToString("N0")} secs";
                            return;
                        }
                        _PressureEnd = Math.Round(PressureAverage, 2);

                        // The second fill scales the first: (target rise × first-fill seconds) ÷
                        // observed rise × 0.8. For example, target 20, initial 14.7 and a 10 s
                        // fill give a numerator of round(53) = 53; an end pressure of 16.7 gives
                        // 2.0, so 53 / 2.0 × 0.8 = 21.2 s.
                        double numerator = Math.Round((TargetPsia - _PressureInitial) * CalibrationViewModel.InitialFillDuration);

                        // If the first fill raised nothing, this is zero or negative and the
                        // second fill is skipped.
                        double denominator = _PressureEnd - _PressureInitial;

                        const double secondsAdjust = .8;

                        _Seconds = denominator > 0 ? (numerator / denominator) * secondsAdjust : 0;
             
                        _Dt = new DateTime();

                        _Stage = Stages.Four;
                        break;

                    case Stages.Four:
                        if (_Dt == new DateTime()) _Dt = DateTime.Now;

                        // _Seconds is compared in minutes rounded to hundredths, so 21.2 s becomes
                        // 0.35 min, or 21 s of flow.
                        if (DateTime.Now.Subtract(_Dt).TotalMinutes < Math.Round(_Seconds / 60, 2))
                        {
                            CurrentChannelFlow.SetpointModel.Value = 255;

                            StatusMessage = $"Pressurizing... {DateTime.Now.Subtract(_Dt).TotalSeconds.ToString("N0")} secs";

                            return;
                        }

                        CurrentChannelFlow.SetpointModel.Value = 0;

                        _Dt = new DateTime();

                        _Stage = Stages.Five;
                        break;

                    case Stages.Five:
                        {
                            // A final 30-second wait with flow off before the closing average is
                            // taken.
                            if (_Dt == new DateTime()) _Dt = DateTime.Now;

                            if (DateTime.Now.Subtract(_Dt).TotalMinutes < .5)
                            {
                                StatusMessage = $"Waiting for stable pressure... {DateTime.Now.Subtract(_Dt).TotalSeconds.ToString("N0")} secs";

                                return;
                            }

                            _Dt = new DateTime();

                            _Stage = Stages.Six;
                            break;
                        }

                    // Stage Six, and any stage not listed above, ends the run with the rounded
                    // average as the final pressure.
                    default:
                        CleanUp(Math.Round(PressureAverage, 2));
                        StopTimer();
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception during a tick is reported with the step's event name and blocks
                // further ticks through the IsErrored check.
                ErrorMessage = $"{CurrentEvent} Error: {ex.Message}.";

                IsErrored = true;
            }
        }

        #endregion Methods

        #region Nested Types

        /// <summary>
        /// Zero means not started. Six has no case of its own and falls to the default branch.
        /// </summary>
        private enum Stages
        {
            Zero,
            One,
            Two,
            Three,
            Four,
            Five,
            Six,
        }

        #endregion Nested Types
    }
}
