/*
 * Distinct Prism event type for an integer position payload, so its subscribers are resolved by
 * this type.
 */
using Prism.Events;

namespace Belrador.IMS.Events
{
    public class YPositionChangedEvent : PubSubEvent<PositionChangedEventArgs>
    {
    }
}
