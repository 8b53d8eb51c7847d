/*
 * Prism event type carrying a boolean moving state, kept apart from same-payload events by its own
 * type.
 */
using Prism.Events;

namespace Belrador.IMS.Events
{
    public class IsZMovingEvent : PubSubEvent<IsMovingEventArgs>
    {
    }
}
