/*
 * Same valve and motor commands as IRX63N, but exposing board number and motor-busy state instead
 * of comport and interval.
 */
namespace Belrador.Common.Models.RX63N
{
    public interface IRX63NDataModel
    {
        byte BoardNumber { get; }
        byte DeviceID { get; }
        bool IsMotorBusy { get; }
        bool IsCommunicating { get; }

        void OpenValve();

        void CloseValve();

        void KillMotor();

        void MoveMotorClockwise(int steps);

        void MoveMotorCounterClockwise(int steps);
    }
}
