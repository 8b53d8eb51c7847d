/*
 * Board contract: open or close the valve, step the motor either way or kill it, and expose its
 * port, id, interval and link state.
 */
namespace Belrador.Common.Models.RX63N
{
    public interface IRX63N
    {
        void CloseValve();
        int CommunicationIntervalMS { get; }
        byte Comport { get; }
        byte DeviceID { get; }
        bool IsCommunicating { get; }
        void KillMotor();
        void MoveMotorClockwise(int steps);
        void MoveMotorCounterClockwise(int steps);
        void OpenValve();
    }
}
