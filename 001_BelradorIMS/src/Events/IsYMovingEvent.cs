/*
 * Distinct Prism event type for a boolean moving payload, so its subscribers are kept separate by
 * type.
 */
using Prism.Events;

namespace Belrador.IMS.Events
{
    public class IsYMovingEvent : PubSubEvent<IsMovingEventArgs>
    {
    }
}
