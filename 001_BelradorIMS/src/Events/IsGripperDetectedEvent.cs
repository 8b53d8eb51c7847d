/*
 * Prism event type with a boolean detection payload, kept as its own type apart from other
 * detection events.
 */
using Prism.Events;

namespace Belrador.IMS.Events
{
    public class IsGripperDetectedEvent : PubSubEvent<IsDetectedEventArgs>
    {
    }
}
