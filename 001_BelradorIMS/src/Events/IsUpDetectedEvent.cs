/*
 * Another Prism detection event type, and because it is a distinct type its subscribers stay apart
 * from the others.
 */
using Prism.Events;

namespace Belrador.IMS.Events
{
    public class IsUpDetectedEvent : PubSubEvent<IsDetectedEventArgs>
    {
    }
}
