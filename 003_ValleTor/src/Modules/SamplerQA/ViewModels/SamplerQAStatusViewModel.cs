/*
 * Feeds a status display with the latest status text and flow rate that other parts of the program
 * publish through Prism's event aggregator. The second constructor stores the process command
 * object and subscribes one handler each to StatusChangedEvent and FlowRateEvent. Each handler
 * copies the event's Value into a property whose private setter goes through SetProperty, so bound
 * views are notified of the new value. The view model also exposes the process commands so the
 * view can reach them.
 */
using System;
using Prism.Events;
using Belrador.MVVM.ViewModels.Base;
using Belrador.MVVM.Modules.ApplicationStatus.Events;
using ValleTor.Modules.SamplerQA.Events;
using ValleTor.Modules.SamplerQA.Process;

namespace ValleTor.Modules.SamplerQA.ViewModels
{
    public class SamplerQAStatusViewModel : BelradorViewModelBase
    {
        private double _FlowRate;

        private string _Status;

        /// <summary>
        /// Parameterless constructor passes no event aggregator to the base, so it subscribes to
        /// nothing; it returns early when IsDesignTime is true and otherwise fills fixed sample
        /// values.
        /// </summary>
        public SamplerQAStatusViewModel() : base(null)
        {
            if (IsDesignTime) return;
            SamplerQAProcess = new SamplerQAProcess(null, null, null);
            FlowRate = 123.45;
            Status = "This is Design Time";
        }

        public SamplerQAStatusViewModel(EventAggregator eventAggregator, ISamplerQAProcessCommands samplerQAProcess) : base(eventAggregator)
        {
            // Returning here skips both the stored process and the subscriptions, so no published
            // status or flow rate ever reaches this instance.
            if (IsDesignTime) return;

            this.SamplerQAProcess = samplerQAProcess;

            // Subscribe is called without a ThreadOption, so by Prism's default the callbacks run
            // on whichever thread publishes the event.
            this.EventAggregator.GetEvent<StatusChangedEvent>().Subscribe(this.OnCallBack);
            this.EventAggregator.GetEvent<FlowRateEvent>().Subscribe(this.OnFlowRateCallBack);
        }

        public double FlowRate
        {
            get
            {
                return this._FlowRate;
            }

            private set
            {
                this.SetProperty(ref this._FlowRate, value);
            }
        }

        public string Status
        {
            get
            {
                return this._Status;
            }

            private set
            {
                this.SetProperty(ref this._Status, value);
            }
        }

        private void OnCallBack(StatusChangedEventArgs e)
        {
            this.Status = e.Value;
        }

        private void OnFlowRateCallBack(FlowRateEventArgs e)
        {
            this.FlowRate = e.Value;
        }

        public ISamplerQAProcessCommands SamplerQAProcess { get; private set; }
    }
}
