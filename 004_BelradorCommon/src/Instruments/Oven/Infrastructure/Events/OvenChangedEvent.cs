/*
 * Prism pub/sub event that carries a per-oven double value through the event aggregator.
 */
using Belrador.Common.Instruments.Oven.Infrastructure.Events.Base;
using Prism.Events;

namespace Belrador.Common.Instruments.Oven.Infrastructure.Events
    {
    public class OvenChangedEvent : PubSubEvent<OvenChangedEventArgs>
        {
        }
    }
