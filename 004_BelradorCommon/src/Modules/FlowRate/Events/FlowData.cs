/*
 * Holds an immutable snapshot of one flow reading, set only in the constructor. FlowController
 * builds it from its current state and sends it inside FlowChanged to subscribers such as the
 * flow-rate view model. The controller fills Volume with its TotalVolume, not only the current
 * run.
 */
namespace Belrador.Common.Modules.FlowRate.Events
{
    public class FlowData
    {
        public FlowData(bool isFlowing, byte dac, double flowRate, double flowRateSetpoint, double volume, double volumeSetpoint)
        {
            IsFlowing = isFlowing;
            DAC = dac;
            FlowRate = flowRate;
            FlowRateSetpoint = flowRateSetpoint;
            Volume = volume;
            VolumeSetpoint = volumeSetpoint;
        }

        public byte DAC { get; private set; }
        public double FlowRate { get; private set; }
        public double FlowRateSetpoint { get; private set; }
        public double Volume { get; private set; }
        public double VolumeSetpoint { get; private set; }

        public bool IsFlowing { get; private set; }
    }
}
