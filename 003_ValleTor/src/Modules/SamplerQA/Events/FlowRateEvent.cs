using Belrador.MVVM.Events;
using Prism.Events;

namespace ValleTor.Modules.SamplerQA.Events
{
    //ValleTor.Modules.SamplerQA.Events.FlowRateEvent
    public class FlowRateEvent : PubSubEvent<FlowRateEventArgs> { }

    //ValleTor.Modules.SamplerQA.Events.ManualAdjustFlowRateEvent
    public class ManualAdjustFlowRateEvent : PubSubEvent<ManualAdjustFlowRateEventArgs> { }
}
