/*
 * Valve controller layouts; Unknown, value 0, is the default.
 */
namespace Belrador.Common.Support.Valves
{
    public enum ValveControllerType
    {
        Unknown,
        EightPort,
        SixteenPort,
        TwoWayEightPort,
        TwoWaySixteenPort
    }
}
