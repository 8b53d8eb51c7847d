/*
 * Flushes the selected channel for durations taken from the flush view model, all measured from
 * the base class timer start. Channel1 runs one diluent flush on its own flow. Any other channel
 * first flushes with standards on that channel, then flushes with diluent through Channel1's DAC
 * for a second window that begins where the standards window ends. Each flush helper drives its
 * output at a half setpoint and returns false while its window is open, then sets it to zero and
 * returns true. Tick therefore stops the timer only after every required window has closed.
 */
using Belrador.Common.Models.Communications;
using Belrador.Common.Models.SL2;
using ValleTor.Enums;

using ValleTor.Models.Instruments;

using ValleTor.ViewModels.Flush;
using ValleTor.ViewModels.Steps.ViewModelBase;

using System;




namespace ValleTor.ViewModels.Steps.Flush
{
    public class FlushStep : StepViewModelBase
    {
        /// <summary>
        /// The durations are copied from FlushViewModel when the step is built, so later edits to
        /// the view model do not reach this instance.
        /// </summary>
        private double _DiluentFlushBetweenStandardsDurationInSeconds;
        private double _DiluentFlushDurationInSeconds;
        private double _StandardsFlushDurationInSeconds;



        public FlushStep(RunParametersModel runParametersModel, string currentEvent = "FlushStep") : base(runParametersModel , currentEvent)
        {
            _DiluentFlushDurationInSeconds = _FlushViewModel.DiluentFlushDurationInSeconds;
            _StandardsFlushDurationInSeconds = _FlushViewModel.StandardsFlushDurationInSeconds;
            _DiluentFlushBetweenStandardsDurationInSeconds = _FlushViewModel.DiluentFlushBetweenStandardsDurationInSeconds;


           IsTimeOutEnabled = false;
            TimeOutMinutes = 6000;


            SetTickAction(Tick);

        }

       

        private FlushViewModel _FlushViewModel
        {
            get { return RunParametersModel.FlushViewModel; }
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
            return new StatusObject(Status.Success);
        }

        /// <summary>
        /// With a zero duration the double division gives infinity or NaN rather than throwing, and
        /// the window counts as already over.
        /// </summary>
        private bool FlushDiluent()
        {
          
            

                // Flush and Wait for specified duration

                var delta = DateTime.Now.Subtract(TimerStartTime).TotalSeconds;



                // The percentage is based on elapsed time and can pass 100 once the window is
                // over.
                PercentageComplete = Math.Round((delta/_DiluentFlushDurationInSeconds)*100, 0);



                if (delta  < _DiluentFlushDurationInSeconds)
                {
                   CurrentChannelFlow.SetpointModel.Value = 127;

                  

                    StatusMessage = $"Flushing with diluent for {_DiluentFlushDurationInSeconds:N0}(sec). Elapsed: {delta:N0}(sec)";
                    return false;
                }
                else
                {
        
                    CurrentChannelFlow.SetpointModel.Value = 0; 
                }
          
           
                return true;
        }

        private bool FlushDiluentBetweenStandards()
        {
           
            
                // Elapsed time is offset by the standards duration so this window starts when
                // FlushStandards finishes. With 60 s of standards and 30 s of diluent, at 75 s
                // from the timer start delta is 15 and progress reads 50 percent. At 95 s delta is
                // 35 and the flush ends.
                var delta = DateTime.Now.Subtract(TimerStartTime).TotalSeconds - _StandardsFlushDurationInSeconds;


                PercentageComplete = Math.Round((delta/_DiluentFlushBetweenStandardsDurationInSeconds)*100, 0);


                if (delta < _DiluentFlushBetweenStandardsDurationInSeconds)
                {
                    // The diluent flow for this phase goes through Channel1's DAC, not the
                    // selected channel's setpoint.
                    InstrumentInternalModel.Channel1DAC = 127;



                    StatusMessage = $"Flushing with diluent for {_DiluentFlushBetweenStandardsDurationInSeconds:N0}(sec). Elapsed: {delta:N0}(sec)" ;
                  
                    return false;
                }
                else
                {
                    InstrumentInternalModel.Channel1DAC = 0;
                }

                



            return true;
        }


        private bool FlushStandards()
        {
            
                // Flush and Wait for specified duration

                var delta = DateTime.Now.Subtract(TimerStartTime).TotalSeconds;


                PercentageComplete = Math.Round((delta/_StandardsFlushDurationInSeconds)*100, 0);


                if (delta < _StandardsFlushDurationInSeconds)
                {
                  
                    GetChannel(SelectedChannel).SetpointModel.Value = 127;



                    StatusMessage = $"Flushing with standards for {_StandardsFlushDurationInSeconds:N0}(sec). Elapsed: {delta:N0}(sec)";
                    return false;
                }
                else
                {
                   
                    GetChannel(SelectedChannel).SetpointModel.Value = 0;
                }



            return true;
        }

        private void Tick()
        {
            if (IsErrored) return;
            if (IsCancelled) return;

            SendLinkActive();
            try
            {
         
              

                    // Channel 1 Requires a seperate Flush cycle with diluent flush
                    if (SelectedChannel.Equals(E4700Channels.Channel1))
                    {
                        if (!FlushDiluent())
                        {
                            return;
                        }

                       
                    
                    }
                    else
                    {
                        // Flush and Wait for specified duration

                        if (!FlushStandards()) 
                        {
                            return;
                        }

                        // now Flush with Diluent for specified duration

                        if (!FlushDiluentBetweenStandards() )
                        {
                            return;
                        }

                    }

              


                    // Reached on the first tick after every required window has closed. Each
                    // helper has just written its output to zero.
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
