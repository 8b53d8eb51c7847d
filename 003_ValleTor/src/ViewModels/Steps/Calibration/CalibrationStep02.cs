/*
 * Finds the DAC setting that gives the target pressure rise on the selected channel for the run's
 * flow speed, then stores it in the calibration view model. The constructor picks the start DAC,
 * pass window and fill time for Trickle or Slow and builds a CalibrateFlowModel with them; Start
 * records the starting pressure. Each Tick advances the fill-settle-check cycle in FindTrickleFlow
 * or reports the model's error. Once the model has been disabled on success, Tick writes the
 * result and stops the timer. A Slow run starts from the channel's stored TrickleFlow, so it uses
 * whatever Trickle result was saved before.
 */
using Belrador.Common.Models.Communications;
using ValleTor.EnumConverters;
using ValleTor.Enums;
using ValleTor.Models.Instruments;
using ValleTor.ViewModels.Steps.ViewModelBase;
using System;

namespace ValleTor.ViewModels.Steps.Calibration
{
   public class CalibrationStep02 : StepViewModelBase
   {
        /// <summary>
        /// Starting DAC for a Trickle search, passed directly to the model as its initial DAC.
        /// </summary>
        private const byte DEFAULT_TRICKLE_START_DAC = 11;

        /// <summary>
        /// Offsets added to a converged Slow DAC to derive MediumFlow and HighFlow, each capped at
        /// 255.
        /// </summary>
        private const byte HI_DAC_ADDITIONAL = 20;
        private const byte MED_DAC_ADDITIONAL = 10;
        /// <summary>
        /// Added to the stored TrickleFlow to get the starting DAC for a Slow search.
        /// </summary>
        private const byte SLOW_DAC_ADDITIONAL = 10;
        private const double SLOW_FILL_DURATION_SECS = 7;
        private const double SLOW_PASS_FAIL_CRITERIA = 0.060;

        /// <summary>
        /// Seconds to wait after each fill before the pressure is read.
        /// </summary>
        private const double STABILIZATION_DURATION_SECS = 15;

        private const double TRICKLE_FILL_DURATION_SECS = 15;
        private const double TRICKLE_PASS_FAIL_CRITERIA = 0.060;
        private CalibrateFlowModel _CalibrateFlowModel;
        /// <summary>
        /// The default value means the cycle has not started, so the first FindTrickleFlow call
        /// sets the flow name.
        /// </summary>
        private DateTime _Dt;
        private double _FillDurationInSeconds;
        private string _FlowSpeedName;
        private byte _InitialDAC;
        private double _PassFailCriteria;



        public CalibrationStep02(RunParametersModel runParametersModel , string currentEvent = "CalibrationStep02") : base(runParametersModel, currentEvent)
        {

        
            IsTimeOutEnabled = false;
            TimeOutMinutes = 6000;



           _FlowSpeedName = string.Empty;
          _Dt = new DateTime();
            SetCalibrationParameters();

            // The model's constructor marks it as filling and stamps StartFillingTime now. The
            // first fill window is therefore counted from construction, not from Start.
            _CalibrateFlowModel = new CalibrateFlowModel(SelectedChannel, _InitialDAC, _PassFailCriteria, _FillDurationInSeconds);

            SetTickAction(Tick);


        }


        /// <summary>
        /// Read from the run parameters on every use rather than stored.
        /// </summary>
        private FlowSpeeds _FlowSpeed {get { return RunParametersModel.FlowSpeed;  }}

        /// <summary>
        /// Does one cycle step per call: fill at the model's DAC for its fill time, close the
        /// setpoint and switch to stabilizing, wait STABILIZATION_DURATION_SECS, then record the
        /// end pressure and ask the model whether the rise passed. On a failed check, IsComplete
        /// has already adjusted DAC, and the current pressure becomes the baseline for the next
        /// fill.
        /// </summary>
        protected void FindTrickleFlow()
        {


            if (_Dt == new DateTime())
            {
                _Dt = DateTime.Now;

                // None leaves the name empty.
                switch (_FlowSpeed)
                {
                    case FlowSpeeds.None:
                        break;
                    case FlowSpeeds.Trickle:
                        _FlowSpeedName = "Trickle";
                        break;
                    case FlowSpeeds.Slow:
                        _FlowSpeedName = "Slow";
                        break;
                }

               
            }


            if (_CalibrateFlowModel.IsFilling)
            {
                if (DateTime.Now.Subtract(_CalibrateFlowModel.StartFillingTime).TotalMinutes <
                    _CalibrateFlowModel.FillDurationInMinutes)
                {
                    GetChannel(SelectedChannel).SetpointModel.Value = _CalibrateFlowModel.DAC;
                   
                    StatusMessage =
                        $"{_FlowSpeedName} - Pressurizing with Channel {E4700ChannelsConverter.ToInt32(SelectedChannel)} - {DateTime.Now.Subtract(_CalibrateFlowModel.StartFillingTime).TotalSeconds:N0} secs DAC: {_CalibrateFlowModel.DAC}";
                }
                else
                {
                   
                    GetChannel(SelectedChannel).SetpointModel.Value = 0;
                    
                    // Switching to stabilizing also clears IsFilling and stamps the stabilization
                    // start time.
                    _CalibrateFlowModel.IsStablizing = true;
                }
            }
            else if (_CalibrateFlowModel.IsStablizing)
            {
                if (DateTime.Now.Subtract(_CalibrateFlowModel.StartStablizationTime).TotalSeconds < STABILIZATION_DURATION_SECS)
                {


                    StatusMessage =
                        $"{_FlowSpeedName} - Waiting for Pressure to stabilize... {DateTime.Now.Subtract(_CalibrateFlowModel.StartStablizationTime).TotalSeconds:N0} secs";
                   

                    
                }
                else
                {

                    _CalibrateFlowModel.PressureEnd = PressureAverage;

                    if (_CalibrateFlowModel.IsComplete())
                    {
                        // Disabling the model makes the next Tick stop calling this method and
                        // save the result.
                        _Dt = new DateTime();
                        _CalibrateFlowModel.IsEnabled = false;
                        Console.WriteLine($"{_FlowSpeedName} - Channel {_CalibrateFlowModel.Channel} DAC:{_CalibrateFlowModel.DAC}");
                    }
                    else
                    {
                        
                        // Using the settled pressure as the next baseline means each cycle
                        // measures only its own fill's rise.
                        _CalibrateFlowModel.PressureInitial = PressureAverage;
                        // Restarts the fill clock and clears IsStablizing.
                        _CalibrateFlowModel.IsFilling = true;
                    }

                }
            }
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

            _CalibrateFlowModel.UpdateInitialPressure(PressureAverage);
            return new StatusObject(Status.Success);
        }


        /// <summary>
        /// Runs in the constructor before the model is built. Any flow speed other than Trickle or
        /// Slow throws, so the step cannot be constructed for it.
        /// </summary>
        private void SetCalibrationParameters()
        {

            switch (_FlowSpeed)
            {
                case FlowSpeeds.Trickle:
                    _InitialDAC = DEFAULT_TRICKLE_START_DAC;
                    _PassFailCriteria = TRICKLE_PASS_FAIL_CRITERIA;
                    _FillDurationInSeconds = TRICKLE_FILL_DURATION_SECS;
                    break;
                case FlowSpeeds.Slow:
                    _InitialDAC = CalibrationViewModel.GetChannel(SelectedChannel).TrickleFlow;
                    // Byte compound addition: a stored TrickleFlow of 21 gives a Slow start of 31.
                    _InitialDAC += SLOW_DAC_ADDITIONAL;
                    _PassFailCriteria = SLOW_PASS_FAIL_CRITERIA;
                    _FillDurationInSeconds = SLOW_FILL_DURATION_SECS;
                    break;
                default:
                    throw new Exception("Invalid Flow Speed value provided");
            }

        }


        private void Tick()
        {
            if (IsErrored) return;
            if (IsCancelled) return;


            SendLinkActive();
            try
            {

          

                // A model in the error state is handled below even while it is still enabled, so
                // filling stops after a DAC range error.
                if (_CalibrateFlowModel.IsEnabled && !_CalibrateFlowModel.IsErrored)
                {
                    FindTrickleFlow();
                    return;
                }


                // The model's range message becomes the step's status, and IsErrored makes later
                // ticks return at once.
                if (_CalibrateFlowModel.IsErrored)
                {
                    
                        StatusMessage = _CalibrateFlowModel.ErrorMessage;
                        IsErrored = true;
                    return;
                }


                // Reaching here means the model was disabled after IsComplete returned true.
                switch (_FlowSpeed)
                {
                    case FlowSpeeds.None:
                        break;
                    case FlowSpeeds.Trickle:

                        CalibrationViewModel.GetChannel(SelectedChannel).TrickleFlow = _CalibrateFlowModel.DAC;
                        break;
                    case FlowSpeeds.Slow:
                        
                        CalibrationViewModel.GetChannel(SelectedChannel).SlowFlow = _CalibrateFlowModel.DAC;

                        // Adding a byte to a byte constant is int arithmetic, so the sum can
                        // exceed 255 without wrapping. DAC 240 gives medium 250 and high 260, and
                        // high is then capped to 255.
                        var medium = _CalibrateFlowModel.DAC + MED_DAC_ADDITIONAL;


                        if (!(medium > byte.MaxValue))
                        {
                            CalibrationViewModel.GetChannel(SelectedChannel).MediumFlow = Convert.ToByte(medium);

                        }
                        else
                        {
                            CalibrationViewModel.GetChannel(SelectedChannel).MediumFlow = byte.MaxValue;
                        }


                        var high = _CalibrateFlowModel.DAC + HI_DAC_ADDITIONAL;


                        if (!(high > byte.MaxValue))
                        {
                            CalibrationViewModel.GetChannel(SelectedChannel).HighFlow = Convert.ToByte(high);

                        }
                        else
                        {
                            CalibrationViewModel.GetChannel(SelectedChannel).HighFlow = byte.MaxValue;
                        }

                        break;

                    
                }

                // Reached for every flow speed, including None, after the result is stored.
                StatusMessage = "Complete";
                StopTimer();
            }
            catch (Exception ex)
            {
                ErrorMessage = $"{CurrentEvent} Error:{ex.Message}.}}";
                IsErrored = true;
            }
        }
    }
}
