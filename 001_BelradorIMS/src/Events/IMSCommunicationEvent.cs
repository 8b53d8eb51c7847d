/*
 * Prism pub-sub event type whose payload carries a true or false communication state and a filter.
 */
using Prism.Events;

namespace Belrador.IMS.Events
{
    public class IMSCommunicationEvent : PubSubEvent<IMSCommunicationEventArgs>
    {
    }
}
