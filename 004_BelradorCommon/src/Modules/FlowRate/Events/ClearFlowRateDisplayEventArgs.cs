/*
 * Declares the Prism event that asks flow-rate displays to clear, with a boolean payload.
 * FlowController publishes it with true when it resets.
 */
using System;
using Belrador.MVVM.Events;
using Prism.Events;

namespace Belrador.Common.Modules.FlowRate.Events
{
    public class ClearFlowRateDisplayEvent : PubSubEvent<ClearFlowRateDisplayEventArgs>
    {
    }

    public class ClearFlowRateDisplayEventArgs : GenericChangedEventArgs<Boolean>
    {
        public ClearFlowRateDisplayEventArgs()
        {
        }

        public ClearFlowRateDisplayEventArgs(bool value, string propertyName = null, object sender = null)
            : base(value, propertyName, sender)
        {
        }
    }
}
