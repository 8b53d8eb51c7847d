/*
 * Pauses the calibration sequence with a prompt. On every tick it keeps the link alive and shows a
 * message asking for the canister to be connected to the selected channel. Tick never stops the
 * timer, so the step does not end from Tick. Finish shuts off all channels and stops the timer.
 */
using Belrador.Common.Models.Communications;

using ValleTor.EnumConverters;
using ValleTor.Models.Instruments;

using ValleTor.ViewModels.Steps.ViewModelBase;

using System;




namespace ValleTor.ViewModels.Steps.Calibration
{
    public class CalibrationWaitStep :StepViewModelBase
    {


        public CalibrationWaitStep(RunParametersModel runParametersModel, string currentEvent = "CalibrationWaitStep") : base(runParametersModel, currentEvent)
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


            return new StatusObject(Status.Success);
        }

        private void Tick()
        {
            if (IsErrored) return;
            if (IsCancelled) return;

            SendLinkActive();
            try
            {
              

                // The channel number comes from the enum converter, so the prompt shows the
                // channel as an integer.
                StatusMessage = $"Connect the pressurized canister to channel {E4700ChannelsConverter.ToInt32(SelectedChannel)} and click next";


           
            }
            catch (Exception ex)
            {
                ErrorMessage = $"{CurrentEvent} Error:{ex.Message}.}}";
                IsErrored = true;
            }
        }
    }
}
