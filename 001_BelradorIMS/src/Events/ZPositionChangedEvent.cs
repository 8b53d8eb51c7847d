/*
 * Prism event type carrying an integer position value, kept apart from same-payload events by its
 * own type.
 */
using Prism.Events;

namespace Belrador.IMS.Events
{
    public class ZPositionChangedEvent : PubSubEvent<PositionChangedEventArgs>
    {
    }
}
