/*
 * Command codes for the board; None is the default value 0.
 */
namespace Belrador.Common.Models.RX63N
{
    public enum RX63NCommand
    {
        None,
        NoAction,
        MoveClockwise,
        MoveCounterClockwise,
        KillMotor,
        Error
    }
}
