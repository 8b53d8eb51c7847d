/*
 * Builds an MForceModel in one of two ways, chosen by isOverride: bound to a COM port number the
 * caller gives, or found by an FTDI device search on the given port. The two private helpers just
 * pass on to the matching MForceModel constructor.
 */
namespace Belrador.Common.Instruments
{
    using System.Diagnostics;
    using Belrador.Common.Models;
    using Belrador.Common.Models.Communications.FTDI;

    public static class MForceFactory
    {
        public static MForceModel Create(bool isOverride, byte comport = 0, string instrumentName = null, Ports portToSearch = Ports.Default)
        {
            if (isOverride)
                return CreateMForceUsingOverrideComport(comport);
            else
            {
                // Trace.Assert only reports a blank name, and execution still goes on into the
                // search with that name.
                Trace.Assert(!string.IsNullOrWhiteSpace(instrumentName), "Instrument name cannot be null or empty if using the FTDI auto detect constructor");
                return CreateMForceUsingFTDIAutoDetect(instrumentName, portToSearch);
            }
        }

        private static MForceModel CreateMForceUsingFTDIAutoDetect(string instrumentName, Ports portToSearch)
        {
            return new MForceModel(instrumentName, portToSearch);
        }

        private static MForceModel CreateMForceUsingOverrideComport(byte comport)
        {
            return new MForceModel(comport);
        }
    }
}
