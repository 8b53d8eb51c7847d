/*
 * Prism pub-sub event type whose payload carries a common valve position change and a filter
 * string.
 */
using Prism.Events;

namespace Belrador.IMS.Events
{
    public class CommonValvePositionChangedEvent : PubSubEvent<CommonValvePositionChangedEventArgs>
    {
    }
}
