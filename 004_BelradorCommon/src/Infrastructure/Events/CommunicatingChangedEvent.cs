/*
 * Declares a Prism pub-sub event that carries a boolean communicating state. Its payload builds on
 * GenericChangedEventArgs<bool>, which holds the value together with an optional property name and
 * sender.
 */
using Belrador.MVVM.Events;
using Prism.Events;

namespace Belrador.Common.Infrastructure.Events
{
    public class IsCommunicatingChangedEvent : PubSubEvent<IsCommunicatingChangedEventArgs>
    {
    }

    public class IsCommunicatingChangedEventArgs : GenericChangedEventArgs<bool>
    {
        /// <summary>
        /// The parameterless form leaves value, property name and sender at whatever defaults the
        /// base class gives them.
        /// </summary>
        public IsCommunicatingChangedEventArgs()
        {
        }

        public IsCommunicatingChangedEventArgs(bool value, string propertyName = null, object sender = null)
            : base(value, propertyName, sender)
        {
        }
    }
}
