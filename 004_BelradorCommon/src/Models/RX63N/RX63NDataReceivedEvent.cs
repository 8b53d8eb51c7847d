using Belrador.MVVM.Events;
using Prism.Events;

namespace Belrador.Common.Models.RX63N
{
    /// <summary>
    /// Carries the raw reply bytes of one board; the sender is the board's device name.
    /// </summary>
    public class RX63NDataReceivedEvent : PubSubEvent<RX63NDataReceivedEventArgs>
    {
    }

    public class RX63NDataReceivedEventArgs : GenericChangedEventArgs<byte[]>
    {
        public RX63NDataReceivedEventArgs()
        {
        }

        public RX63NDataReceivedEventArgs(byte[] value, string propertyName = null, object sender = null)
            : base(value, propertyName, sender)
        {
        }
    }
}
