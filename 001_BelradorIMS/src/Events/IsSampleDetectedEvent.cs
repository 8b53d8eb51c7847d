/*
 * Separate Prism event type for a boolean detection payload, so its subscribers resolve it by this
 * type alone.
 */
using Prism.Events;

namespace Belrador.IMS.Events
{
    public class IsSampleDetectedEvent : PubSubEvent<IsDetectedEventArgs>
    {
    }
}
