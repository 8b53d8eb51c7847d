/*
 * Prism event type whose payload carries a boolean moving state with property name and sender.
 */
using Prism.Events;

namespace Belrador.IMS.Events
{
    public class IsXMovingEvent : PubSubEvent<IsMovingEventArgs>
    {
    }
}
