using Belrador.MVVM.Events;
using Prism.Events;

namespace Belrador.Common.Infrastructure.Events
{
    /// <summary>
    /// Published after a valid reply is parsed; the payload is the 16-bit pressure DAC.
    /// </summary>
    public class RX63NDataProcessedEvent : PubSubEvent<RX63NDataProcessedEventArgs>
    {
    }

    public class RX63NDataProcessedEventArgs : GenericChangedEventArgs<int>
    {
        public RX63NDataProcessedEventArgs(int value, string propertyName = null, object sender = null)
            : base(value, propertyName, sender)
        {
        }
    }
}
