/*
 * Declares a Prism pub-sub event reporting whether a rotary valve is moving. The payload adds a
 * Filter string to the boolean value, property name and sender.
 */
using Belrador.MVVM.Events;
using Prism.Events;

namespace Belrador.Common.Infrastructure.Events
{
    public class RotaryValveIsMovingEvent : PubSubEvent<RotaryValveIsMovingEventArgs>
    {
    }

    public class RotaryValveIsMovingEventArgs : GenericChangedEventArgs<bool>
    {
        public RotaryValveIsMovingEventArgs()
        {
        }

        public RotaryValveIsMovingEventArgs(bool value, string filter, string propertyName = null, object sender = null)
            : base(value, propertyName, sender)
        {
            Filter = filter;
        }

        /// <summary>
        /// Set only by the four-argument constructor. The parameterless constructor leaves it null.
        /// </summary>
        public string Filter { get; private set; }
    }
}
