/*
 * Holds the run in a manual mode. Start records a start time and sets _FirstLoop, and each Tick
 * keeps the link alive and shows a fixed status while _FirstLoop is set. Tick never stops the
 * timer or drives any channel. Finish stops the timer and then shuts off all channels, and Skip
 * only reports success.
 */
using Belrador.Common.Models.Communications;

using ValleTor.Models.Instruments;
using ValleTor.ViewModels.Steps.ViewModelBase;
using System;
using Belrador.Common.Models.SL2;
using System.Diagnostics;

namespace ValleTor.ViewModels.Steps.Manual
{
    public class ManualStep : StepViewModelBase
    {
        private DateTime _DT;
        private bool _FirstLoop;
        Stopwatch stp = new Stopwatch();


        public ManualStep(RunParametersModel runParametersModel, string currentEvent = "ManualStep") : base(runParametersModel,
          currentEvent)
        {
            SetTickAction(Tick);


         
        }

   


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
            _DT = DateTime.Now;
            _FirstLoop = true;
            return new StatusObject(Status.Success);
        }

        private void Tick()
        {
            if (IsErrored) return;
            if (IsCancelled) return;

            SendLinkActive();
            try
            {
                if (_FirstLoop)
                {
                
                    StatusMessage = "Manual Operation";
                    
                }
            

            }
            catch (Exception ex)
            {
                // Any exception sets the step's error state, after which Tick returns at once. The
                // message carries no event name.
                ErrorMessage = $"Error:{ex.Message}.}}";
                IsErrored = true;
            }
        }
    }
}
