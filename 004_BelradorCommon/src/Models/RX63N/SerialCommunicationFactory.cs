namespace Belrador.Common.Models.RX63N
{
    public static class SerialCommunicationFactory
    {
        public static SerialCommunication Create(RX63NParameters parameters, byte[] writeBuffer)
        {
            return new SerialCommunication(SerialCommunicationParametersFactory.Create(parameters, writeBuffer));
        }

        /// <summary>
        /// A link with no parameters: it never opens a port and never starts.
        /// </summary>
        public static SerialCommunication CreateDisabled()
        {
            return new SerialCommunication();
        }
    }
}
