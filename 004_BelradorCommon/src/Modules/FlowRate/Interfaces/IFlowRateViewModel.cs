/*
 * Read-only flow state: a DAC byte, the measured flow rate and volume, their setpoints, and a
 * flowing flag.
 */
namespace Belrador.Common.Modules.FlowRate.Interfaces
{
    public interface IFlowRateViewModel
    {
        byte DAC { get; }

        double FlowRate { get; }

        bool IsFlowing { get; }

        double FlowRateSetpoint { get; }

        double VolumeSetpoint { get; }

        double Volume { get; }
    }
}
