/*
 * Builds the serial-port settings for an RX63N board. Baud rate, data bits, parity, stop bits and
 * timeout are fixed here, while the port, communication interval and event aggregator come from
 * the caller's parameters. Read and write buffer sizes both equal RX63NDataModel.BYTE_ARRAY_SIZE.
 * Received data and successful writes are reported through callbacks that publish Prism events on
 * the aggregator.
 */
using System.IO.Ports;
using Prism.Events;

namespace Belrador.Common.Models.RX63N
{
	public static class SerialCommunicationParametersFactory
	{
		const int RX63N_BAUD_RATE = 115200;
		const int RX63N_DATA_BITS = 8;
		const int TIMEOUT_MS = 1000;

		/// <summary>
		/// The writeBuffer argument is assigned as given, and WriteBufferSize is set to
		/// BYTE_ARRAY_SIZE whatever that array's length is.
		/// </summary>
		public static SerialCommunicationParameters Create(
			RX63NParameters parameters, byte[] writeBuffer)
		{
			return new SerialCommunicationParameters()
			       	{
			       		BaudRate = RX63N_BAUD_RATE,
			       		CommunicationIntervalMS = parameters.CommunicationIntervalMS,
			       		Comport = parameters.Comport,
			       		DataBits = RX63N_DATA_BITS,
			       		DeviceName = parameters.BoardNumber.ToString(),
			       		EventAggregator = parameters.EventAggregator,
			       		Parity = Parity.None,
			       		RaiseDataReceivedAction =
			       			(eventAggregator, received, deviceName) =>
			       			{
			       				// With no aggregator, nothing is published and no exception is
			       				// raised.
			       				if (eventAggregator != null)
			       					eventAggregator.GetEvent<RX63NDataReceivedEvent>().Publish(
			       						new RX63NDataReceivedEventArgs(received, null, deviceName));
			       			},
			       		RaiseSerialWriteSuccessAction = (eventAggregator, deviceName) =>
			       		                                	{
			       		                                		// The device name travels as the event's sender, and
			       		                                		// the value and property name stay null.
			       		                                		if (eventAggregator != null)
			       		                                		    eventAggregator.GetEvent<SerialWriteSuccessEvent>().Publish(
			       		                                				new SerialWriteSuccessEventArgs(null, null, deviceName));
			       		                                	},
			       		ReadBufferSize = RX63NDataModel.BYTE_ARRAY_SIZE,
			       		StopBits = StopBits.One,
			       		TimeOutMS = TIMEOUT_MS,
			       		WriteBuffer = writeBuffer,
			       		WriteBufferSize = RX63NDataModel.BYTE_ARRAY_SIZE
			       	};
		}
	}
}
