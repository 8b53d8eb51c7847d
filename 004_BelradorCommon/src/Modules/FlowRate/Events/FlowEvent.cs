/*
 * Declares the Prism flow event and its argument, which wraps a FlowData snapshot; the
 * parameterless constructor leaves Data null.
 */
using System;
using Prism.Events;

namespace Belrador.Common.Modules.FlowRate.Events
{
    public class FlowEvent : PubSubEvent<FlowChanged>
    {

    }

    public class FlowChanged : EventArgs
    {
        public FlowChanged()
        {
        }

        public FlowChanged(FlowData data)
        {
            Data = data;
        }

        public FlowData Data { get; private set; }
    }
}
