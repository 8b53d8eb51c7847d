/*
 * Prism event type whose payload carries an integer position value with property name and sender.
 */
using Prism.Events;
using Belrador.IMS.Enums;
using Belrador.MVVM.Events;

namespace Belrador.IMS.Events
{
    public class XPositionChangedEvent : PubSubEvent<PositionChangedEventArgs>
    {
    }
}
