/*
 * Declares a Prism pub-sub event whose payload is an untyped value plus a property name and
 * sender. RX63NDiagnosticViewModel handles it by sender and property name.
 */
using Belrador.MVVM.Events;
using Prism.Events;

namespace Belrador.Common.Infrastructure.Events
{
    public class RX63NDiagnosticChangedEvent : PubSubEvent<RX63NDiagnosticChangedEventArgs>
    {
    }

    public class RX63NDiagnosticChangedEventArgs : GenericChangedEventArgs<object>
    {
        public RX63NDiagnosticChangedEventArgs()
            : base()
        {
        }

        /// <summary>
        /// propertyName must match a property on the receiving view model. Sender must match its
        /// device name, or the message is ignored.
        /// </summary>
        public RX63NDiagnosticChangedEventArgs(object value, string propertyName = null, object sender = null)
            : base(value, propertyName, sender)
        {
        }
    }
}
