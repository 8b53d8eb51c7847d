using System;

namespace Belrador.Common.Models.RX63N
{
    /// <summary>
    /// The response byte of the reply is the RX63NResponse value; an unknown byte reads as Error.
    /// </summary>
    public static class RX63NResponseConverter
    {
        public static RX63NResponse ConvertFromByte(byte value)
        {
            if (!Enum.IsDefined(typeof(RX63NResponse), (int)value)) return RX63NResponse.Error;
            return (RX63NResponse)value;
        }
    }
}
