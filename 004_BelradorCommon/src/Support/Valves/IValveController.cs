/*
 * Position control in which the caller supplies the measured voltage to set or read a position, or
 * looks up a position's target voltage.
 */
namespace Belrador.Common.Support.Valves
{
    public interface IValveController
    {
        bool IsCommunicating { get; }

        bool SetPosition(int position, double currentVoltage);
        string GetCurrentPosition(double currentVoltage);

        double GetTargetVoltage(int position);
    }
}
