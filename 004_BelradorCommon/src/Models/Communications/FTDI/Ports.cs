namespace Belrador.Common.Models.Communications.FTDI
{
    /// <summary>
    /// Default is 0. A to D name the channels.
    /// </summary>
    public enum Ports
    {
        Default,
        A,
        B,
        C,
        D,
        /// <summary>
        /// The single-board instruments' search port: the first channel, which is the only port of a
        /// 232R and channel A of a 4232H.
        /// </summary>
        FTDIDevice_1 = A
    }
}
