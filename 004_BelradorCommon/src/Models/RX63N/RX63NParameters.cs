using Prism.Events;

namespace Belrador.Common.Models.RX63N
{
    /// <summary>
    /// Settings for one RX63N board. A comport of 0 gives a model whose link never opens a port.
    /// </summary>
    public class RX63NParameters
    {
        public byte BoardNumber { get; set; }

        public byte Comport { get; set; }

        public int CommunicationIntervalMS { get; set; }

        public EventAggregator EventAggregator { get; set; }
    }
}
