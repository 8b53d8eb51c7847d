/*
 * Event payloads for the sampler QA flow events: a double flow rate and a boolean manual-adjust
 * direction. Each passes a fixed property name and an optional sender to the generic base.
 */
using Belrador.MVVM.Events;

namespace ValleTor.Modules.SamplerQA.Events
{
    //ValleTor.Modules.SamplerQA.Events.FlowRateEventArgs
    public class FlowRateEventArgs : GenericChangedEventArgs<double>
    {
        public FlowRateEventArgs()
        {

        }

        public FlowRateEventArgs(double value, object sender = null)
            : base(value, "FlowRate", sender)
        {

        }
    }



    //ValleTor.Modules.SamplerQA.Events.ManualAdjustFlowRateEventArgs
    public class ManualAdjustFlowRateEventArgs : GenericChangedEventArgs<bool>
    {
        public ManualAdjustFlowRateEventArgs()
        {

        }

        /// <summary>
        /// True means increase and false means decrease, as interpreted by the handler in Step01.
        /// </summary>
        public ManualAdjustFlowRateEventArgs(bool value, object sender = null)
                        : base(value, "ManualAdjustFlowRate",sender)
        {

        }
    }
}
