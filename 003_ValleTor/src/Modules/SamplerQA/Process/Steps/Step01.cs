/*
 * The single sampler QA step. Start converts the requested total flow into a byte setpoint on
 * Channel6, and Tick reports the measured flow and elapsed time until the configured duration is
 * reached. Finish zeroes the setpoint. Manual increase or decrease requests arrive through
 * ManualAdjustFlowRateEvent and nudge the setpoint by one, within 0..255.
 */
using ValleTor.Modules.SamplerQA.Events;
using ValleTor.Modules.SamplerQA.Process.Parameters;
using ValleTor.Modules.SamplerQA.Process.Steps.Base;
using ValleTor.Models;
using ValleTor.Models.Core.Base;
using Belrador.MVVM.Timers;
using System;
using ValleTor.Modules.SamplerQA.Models;

namespace ValleTor.Modules.SamplerQA.Process.Steps
{
    internal sealed class Step01 : SamplerQAStepBase
    {
        private string _UnitsOfTime;

        internal Step01(CoreBase core, SamplerQAParameters parameters)
        : base(core, parameters)
        {
            IsTimeOutEnabled = false;
            this.Name = "1";
            // Picks the unit shown in the status text to match whether Duration is measured in
            // hours or minutes.
            if (Parameters.SamplerQAModel.IsDurationHours)
                _UnitsOfTime = "hour";
            else
                _UnitsOfTime = "min";



            // Subscribing in the constructor lets manual adjustments reach this step as soon as it
            // exists.
            SubscribeToManualAdjustFlowRate();
        }

        #region Methods
        internal void ManualDecreaseFlowRate()
        {
            // Guarded so the setpoint never goes below 0; the increase path stops at 255.
            if ( Channel6.SetpointModel.Value >0)
                Channel6.SetpointModel.Value -= 1;
        }
        internal void ManualIncreaseFlowRate()
        {
            if (Channel6.SetpointModel.Value < 255)
                Channel6.SetpointModel.Value += 1;
        }

        protected override bool Finish()
        {
            Channel6.SetpointModel.SetValue(0, false);
            FlowRate = 0;

            return true;
        }

        protected override bool Start()
        {
            double maxFlowRateLPM = Parameters.SamplerQAModel.MFCMaxFlowRate;
            // A zero or negative maximum would break the division below, so 5 is used in its
            // place.
            if(maxFlowRateLPM<=0)
                maxFlowRateLPM = 5;

            double flowRate = Parameters.SamplerQAModel.TotalFlowRate/maxFlowRateLPM;
            
            // Converts the fraction to a byte scale. For example, 2.5 requested against a 5
            // maximum gives 0.5, times 255 is 127.5, which Convert.ToByte rounds to 128. The clamp
            // keeps out-of-range requests from overflowing the byte conversion.
            double DAC = flowRate * 255;
            if (DAC < 0)
                DAC = 0;
            else if (DAC > 255)
                DAC = 255;


            Channel6.SetpointModel.SetValue(Convert.ToByte(DAC), false);

            return true;
        }

        protected override void Tick()
        {
            if (IsErroredOrSkipped()) return;

            SendLinkActive();

            try
            {
                // Divides the actual reading by 4096, scales it by MFCMaxFlowRate and rounds to a
                // whole number. Setting FlowRate publishes the value when it changes.
                FlowRate = Math.Round(Channel6.ActualModel.Value / 4096 * Parameters.SamplerQAModel.MFCMaxFlowRate, 0);

                double currentElapsed = GetTotalElapsed();
                // Elapsed time is compared in the same unit as Duration. The status reads like
                // "12.5 (60.0) min 128 DAC".
                if (currentElapsed < Parameters.SamplerQAModel.Duration)
                {
                    SetStatus(string.Format("{0} ({1}) {2} {3} DAC",
                                             currentElapsed.ToString("N1"),
                                             Parameters.SamplerQAModel.Duration.ToString("N1"),
                                             _UnitsOfTime,
                                             Channel6.SetpointModel.Value.ToString("N0")
                                             ));
                }
                else
                {
                    // Once the duration is reached, the timer is stopped instead of the status
                    // being updated.
                    StopTimer();
                    return;
                }

            }
            catch (Exception e)
            {
                // Any failure while reading or formatting puts the step into error with the
                // exception message.
                SetError(e.Message);
                return;
            }
        }

        private void OnManualAdjustFlowRateCallBack(ManualAdjustFlowRateEventArgs e)
        {
            if (e.Value)
                ManualIncreaseFlowRate();
            else
                ManualDecreaseFlowRate();
        }



        /// <summary>
        /// Returns fractional hours or minutes, matching how Duration is expressed.
        /// </summary>
        private double GetTotalElapsed()
        {
            if (Parameters.SamplerQAModel.IsDurationHours)
                return this.Elapsed.TotalHours;
            else
                return this.Elapsed.TotalMinutes;
        }

        private void SubscribeToManualAdjustFlowRate()
        {
            if (EventAggregator != null)
                EventAggregator.GetEvent<ManualAdjustFlowRateEvent>().Subscribe(OnManualAdjustFlowRateCallBack);
        }

        #endregion


    }
}
