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
        D
    }
}
