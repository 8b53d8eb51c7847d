/*
 * Outcome codes for communication calls; Error, not Success, is value 0, so an uninitialized
 * Status reads as Error.
 */
namespace Belrador.Common.Models.Communications
{
    public enum Status
    {
        Error,
        Success,
        OutOfRange,
        SelectCaseFail,
        TimeOut,
        NAK,
        ACK,
        Unknown,
        ProcessStarted,
        Recursion,
        NotCommunicating,
        GripperHitValveEdge,
        MovementAbort,
        Aborted
    }
}
