namespace Belrador.Common.Models.RX63N
{
    /// <summary>
    /// The command byte of the frame is the RX63NCommand value.
    /// </summary>
    public static class RX63NCommandConverter
    {
        public static byte ConvertToByte(RX63NCommand command)
        {
            return (byte)command;
        }
    }
}
