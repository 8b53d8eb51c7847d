using System;
using System.IO.Ports;
using Prism.Events;

namespace Belrador.Common.Models.RX63N
{
    /// <summary>
    /// Port settings, buffers and report actions of one timed serial link.
    /// </summary>
    public class SerialCommunicationParameters
    {
        public int BaudRate { get; set; }

        public int CommunicationIntervalMS { get; set; }

        public byte Comport { get; set; }

        public int DataBits { get; set; }

        public string DeviceName { get; set; }

        public EventAggregator EventAggregator { get; set; }

        public Parity Parity { get; set; }

        /// <summary>
        /// Called after every read with the bytes received (fewer than ReadBufferSize, or none,
        /// when the device did not answer in time).
        /// </summary>
        public Action<EventAggregator, byte[], string> RaiseDataReceivedAction { get; set; }

        public Action<EventAggregator, string> RaiseSerialWriteSuccessAction { get; set; }

        public int ReadBufferSize { get; set; }

        public StopBits StopBits { get; set; }

        public int TimeOutMS { get; set; }

        /// <summary>
        /// The live frame buffer; its content at each tick is what is sent.
        /// </summary>
        public byte[] WriteBuffer { get; set; }

        public int WriteBufferSize { get; set; }
    }
}
