/*
 * Runs a two-fill pressurization of the current channel as a staged state machine that the base
 * class timer drives through Tick. It records a starting pressure, fills at full setpoint for a
 * fixed time and lets pressure settle. It then uses the measured rise to size a second fill meant
 * to bring the pressure near a target, followed by a final settle. Start must run before ticking
 * so the stage begins at One. Each timed stage uses _Dt as its own clock, reset to the default
 * DateTime when the stage hands over.
 */
using Belrador.Common.Models.Communications;
using Belrador.Common.Models.SL2;
using ValleTor.Enums;

using ValleTor.Models.Instruments;
using ValleTor.ViewModels.Steps.ViewModelBase;
using System;


namespace ValleTor.ViewModels.Steps.Calibration
{
    public class CalibrationStep01: StepViewModelBase
    {
        /// <summary>
        /// Stages advance from One through Six in order. Zero is not assigned by the shown code,
        /// and both Zero and Six fall to the completing default branch.
        /// </summary>
        private enum Stages
        {
            Zero,
            One,
            Two,
            Three,
            Four,
            Five,
            Six
        };
        /// <summary>
        /// Length of the first fill, and also the per-psi time factor in the second fill estimate.
        /// </summary>
        private double _FillTimeInSeconds = 15.0;
        private DateTime _Dt;
        /// <summary>
        /// Pressure the second fill aims for, in the same units as PressureAverage.
        /// </summary>
        private double _TargetPsi = 9.0d;
        /// <summary>
        /// Second fill length, computed in stage Three and used in stage Four.
        /// </summary>
        private double _Seconds;
        private Stages _Stage;
        private double _PressureInitial;
        private double _PressureEnd;


        public CalibrationStep01(RunParametersModel runParametersModel, string currentEvent = "CalibrationStep01") : base(runParametersModel, currentEvent)
        {

            IsTimeOutEnabled = false;
            TimeOutMinutes = 6000;


          

            SetTickAction(Tick);



        }

        protected override StatusObject Finish()
        {
            ShutOffAllChannels();
            StopTimer();
            return new StatusObject(Status.Success);
        }


        protected override StatusObject Skip()
        {
            return new StatusObject(Status.Success);
        }

        protected override StatusObject Start()
        {

            _Stage = Stages.One;
            // Resetting _Dt to the default value marks it as unset, so the first timed stage
            // starts its own clock on its first tick.
            _Dt = new DateTime();
            return new StatusObject(Status.Success);
        }

        /// <summary>
        /// Each call does at most one stage's work and returns, so a stage change takes effect on
        /// the next tick.
        /// </summary>
        private void Tick()
        {
            if (IsErrored) return;
            if (IsCancelled) return;

            SendLinkActive();
            try
            {
                switch (_Stage)
                {
                    case Stages.One:
                    {
                        

                            var now = DateTime.Now;
                            // Waits 0.2 min, that is 12 s, from the timer start before reading the
                            // initial pressure.
                            if (now.Subtract(TimerStartTime).TotalMinutes < .2)
                                {
                                StatusMessage = $"Waiting to stabilize... {now.Subtract(TimerStartTime).TotalSeconds:N0} secs";
                                return;
                            }
                            
                            // Setting IsErrored does not return here. The initial pressure is
                            // still recorded and the stage still moves to Two, but the next Tick
                            // stops at the IsErrored check.
                            if (PressureAverage > 10)
                                {
                                
                                StatusMessage = $"Error: Pressure Average > 10 ({PressureAverage})";
                                IsErrored = true;
                            }

                            _PressureInitial = Math.Round(PressureAverage, 2);
                            
                            _Stage = Stages.Two;
                        return;
                    }
                    case Stages.Two:
                    {


                        // The default DateTime means the stage has not started yet, so the stage's
                        // first tick sets its start time.
                        if (_Dt == new DateTime())
                            _Dt = DateTime.Now;

                        var now = DateTime.Now;

                        // The fill time is compared in minutes rounded to two places: 15 s gives
                        // 0.25 min, so the fill lasts 15 s.
                        if ((now.Subtract(_Dt).TotalMinutes) < Math.Round((_FillTimeInSeconds / 60), 2))
                        {
                                
                            // 255 is the largest byte value, the full setpoint for the fill.
                            CurrentChannelFlow.SetpointModel.Value = 255;

                                StatusMessage = $"Pressurizing... { now.Subtract(_Dt).TotalSeconds:N0} secs";
                        }
                        else
                        {
                            // Closing the setpoint and clearing _Dt before changing stage lets
                            // stage Three start a fresh clock.
                            CurrentChannelFlow.SetpointModel.Value = 0;
                            _Dt = new DateTime();
                            _Stage = Stages.Three;
                        }

                        return;
                    }
                    case Stages.Three:
                    {
                        

                        if (_Dt == new DateTime())
                            _Dt = DateTime.Now;

                        var now = DateTime.Now;

                        // Waits 0.5 min, that is 30 s, for pressure to settle before measuring.
                        if ((now.Subtract(_Dt).TotalMinutes) < .5)
                        {
                        StatusMessage = $"Waiting to stabilize... { now.Subtract(_Dt).TotalSeconds:N0} secs";
                        }
                        else
                        {
                            _PressureEnd = Math.Round(PressureAverage, 2);

                            // Second fill time is the seconds needed at the measured rate, scaled
                            // to 80%. For example, initial 1, end 3, target 9: amount = 8*15 =
                            // 120, actual = 2, so 120/2*0.8 = 48 seconds. If there is no rise, the
                            // step stops with an error.
                            var amount = Math.Round((_TargetPsi - _PressureInitial)*_FillTimeInSeconds);
                            var actual = _PressureEnd - _PressureInitial;
                            if (actual <= 0)
                            {
                                StatusMessage = $"Error: Pressure did not rise ({actual})";
                                IsErrored = true;
                                return;
                            }
                            var secondsAdjust = .8;

                                _Seconds = (amount /actual) * secondsAdjust;
                              
                            _Dt = new DateTime();
                            _Stage = Stages.Four;
                        }

                        return;
                    }
                    case Stages.Four:
                    {
                       

                        if (_Dt == new DateTime())
                            _Dt = DateTime.Now;

                        var now = DateTime.Now;

                        // The second fill length is also rounded to two minute places. 48 s
                        // becomes exactly 0.8 min, while 50 s becomes 0.83 min, about 49.8 s.
                        if ((now.Subtract(_Dt).TotalMinutes) < Math.Round((_Seconds/60), 2))
                        {
                            CurrentChannelFlow.SetpointModel.Value = 255;

                                StatusMessage = $"Pressurizing... { now.Subtract(_Dt).TotalSeconds:N0} secs";
                            }
                            else
                        {
                            CurrentChannelFlow.SetpointModel.Value = 0;
                            _Dt = new DateTime();
                            _Stage = Stages.Five;
                        }

                        return;
                    }
                    case Stages.Five:
                    {

                        if (_Dt == new DateTime())
                            _Dt = DateTime.Now;

                        var now = DateTime.Now;

                        // Final 30 s settle; nothing is measured after it.
                        if ((now.Subtract(_Dt).TotalMinutes) < .5)
                        {
                                StatusMessage = $"Waiting for Pressure to stabilize... { now.Subtract(_Dt).TotalSeconds:N0} secs";
                            }
                            else
                        {
                                _Dt = new DateTime();
                            _Stage = Stages.Six;
                        }

                        return;
                    }
                    default:
                    {
                      
                            // Reached for Six and for Zero. StopTimer ends the ticking.
                            StatusMessage = "Complete";
                        StopTimer();
                            return;

                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the stage work is caught and turned into the step's error
                // state, which makes later ticks return at once.
                ErrorMessage = $"{CurrentEvent} Error:{ex.Message}.}}";
                IsErrored = true;
            }
         

        }

    }
}
