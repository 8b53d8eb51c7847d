/*
 * Response codes, several named after an RX63NCommand member, such as KillCommandRcvd; None is
 * value 0.
 */
namespace Belrador.Common.Models.RX63N
{
    public enum RX63NResponse
    {
        None,
        Idle,
        MoveClockwiseRcvd,
        MoveCounterClockwiseRcvd,
        MotorBusyCmdIgnored,
        KillCommandRcvd,
        UnrecognizedCmd,
        Error
    }
}
